// Stand-in for DevExpress.Utils: shared enums, appearance and image options, and the SVG image holder.
using System;
using System.Drawing;
using System.IO;
using DevExpress.Utils.Design;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    public enum WordWrap
    {
        Default,
        NoWrap,
        Wrap
    }

    public enum ToolTipIconType
    {
        None,
        Information
    }

    /// <summary>
    /// Look of a control. Controls that can show it (labels, buttons) listen to Changed.
    /// </summary>
    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Color borderColor = Color.Empty;
        private Font font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions(this);
        }

        internal event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; OnChanged(); }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; OnChanged(); }
        }

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }

        public bool UseTextOptions { get; set; }

        public bool UseBackColor { get; set; }

        public bool UseBorderColor { get; set; }
    }

    public class TextOptions
    {
        private readonly AppearanceObject owner;
        private HorzAlignment hAlignment;
        private VertAlignment vAlignment;
        private WordWrap wordWrap;

        internal TextOptions(AppearanceObject owner)
        {
            this.owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set { hAlignment = value; owner.OnChanged(); }
        }

        public VertAlignment VAlignment
        {
            get { return vAlignment; }
            set { vAlignment = value; owner.OnChanged(); }
        }

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; owner.OnChanged(); }
        }
    }

    /// <summary>
    /// Image settings of buttons, labels and message boxes. Owners apply Image through Changed.
    /// </summary>
    public class ImageOptions
    {
        private Image image;

        internal event EventHandler Changed;

        public Image Image
        {
            get { return image; }
            set { image = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Icon Icon { get; set; }

        public Svg.SvgImage SvgImage { get; set; }

        public Size SvgImageSize { get; set; }
    }
}

namespace DevExpress.Utils.Design
{
    public interface ISvgPaletteProvider
    {
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>
    /// Holds the bytes of an SVG document.
    /// </summary>
    public class SvgImage
    {
        private readonly byte[] data;

        public SvgImage(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                data = memory.ToArray();
            }
        }

        public SvgImage(byte[] data)
        {
            this.data = (byte[])data.Clone();
        }

        public void Save(Stream stream)
        {
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// There is no SVG renderer on this platform, so nothing visible is drawn: the target keeps
        /// what it held before (callers clear it to transparent first).
        /// </summary>
        public void RenderToGraphics(Graphics graphics, ISvgPaletteProvider palette, double scaleFactor, DefaultBoolean useCache)
        {
        }
    }
}

// Namespaces the code imports without using any member; each needs one type to exist.
namespace DevExpress.XtraBars.FluentDesignSystem
{
    internal static class Placeholder
    {
    }
}

namespace DevExpress.Utils.CommonDialogs.Internal
{
    internal static class Placeholder
    {
    }
}
