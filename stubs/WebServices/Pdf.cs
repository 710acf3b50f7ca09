// Stand-in for the snapAddy visit-report web service: writes the one-page text PDF served as a visit report.
using System.Collections.Generic;
using System.Text;

namespace WebServicesStandIn
{
    internal static class Pdf
    {
        private const int WrapAt = 90;

        /// <summary>
        /// A4 page: heading in bold Helvetica, then the lines (wrapped) in Helvetica, WinAnsiEncoding
        /// (Latin-1 from 0xA0 on); characters it lacks become '?'.
        /// </summary>
        public static byte[] TextPage(string heading, IEnumerable<string> lines)
        {
            StringBuilder content = new StringBuilder();
            content.Append("BT /F1 16 Tf 56 780 Td (").Append(Escape(heading)).Append(") Tj ET\n");
            content.Append("BT /F2 11 Tf 15 TL 56 745 Td\n");
            foreach (string line in lines)
            {
                foreach (string part in Wrap(line ?? ""))
                {
                    content.Append('(').Append(Escape(part)).Append(") Tj T*\n");
                }
            }
            content.Append("ET\n");

            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R /F2 5 0 R >> >> /Contents 6 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "endstream",
            };

            // Every char is one byte (Latin-1), so string lengths are byte offsets.
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append('\n');
            pdf.Append("0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\n");
            pdf.Append("startxref\n").Append(xref).Append("\n%%EOF\n");

            byte[] bytes = new byte[pdf.Length];
            for (int i = 0; i < pdf.Length; i++)
            {
                bytes[i] = (byte)pdf[i];
            }
            return bytes;
        }

        // WinAnsiEncoding codes 0x80-0x9F (unused codes as NUL).
        private const string WinAnsiHigh = "\u20ac\0\u201a\u0192\u201e\u2026\u2020\u2021\u02c6\u2030\u0160\u2039\u0152\0\u017d\0"
            + "\0\u2018\u2019\u201c\u201d\u2022\u2013\u2014\u02dc\u2122\u0161\u203a\u0153\0\u017e\u0178";

        // Escapes a PDF literal string; maps WinAnsi's 0x80-0x9F characters, the rest outside Latin-1 to '?'.
        private static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < 0x20 || (c >= 0x7f && c < 0xa0) || c > 0xff)
                {
                    int win = c > 0xff ? WinAnsiHigh.IndexOf(c) : -1;
                    sb.Append(c == '\t' ? ' ' : win >= 0 ? (char)(0x80 + win) : '?');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        // Splits at line breaks, then wraps at word boundaries.
        private static IEnumerable<string> Wrap(string text)
        {
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                string rest = paragraph;
                while (rest.Length > WrapAt)
                {
                    int cut = rest.LastIndexOf(' ', WrapAt);
                    if (cut <= 0)
                    {
                        cut = WrapAt;
                    }
                    yield return rest.Substring(0, cut);
                    rest = rest.Substring(cut).TrimStart();
                }
                yield return rest;
            }
        }
    }
}
