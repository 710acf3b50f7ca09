using System;
using System.Linq;
using System.Reflection;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public static class MappingExtensions
	{
		/// <summary>
		/// Überträgt Eigenschaftswerte vom source-Objekt auf das target-Objekt.
		/// Felder in ignoreProperties werden nicht überschrieben.
		/// </summary>
		public static void CopyPropertiesFrom<T>(this T target, T source, params string[] ignoreProperties) where T : class
		{
			// A null target or source makes the call a no-op instead of throwing.
			if (target == null || source == null) return;
			// Only properties of the compile-time type T are visited. Values are assigned by
			// reference, so lists and objects end up shared between source and target.
			foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// überspringen, falls ausgenommen
				if (ignoreProperties != null && ignoreProperties.Contains(p.Name, StringComparer.OrdinalIgnoreCase))
					continue;

				// einfache Checks, ob die Property lese- und schreibfähig ist
				if (!p.CanRead || !p.CanWrite)
					continue;

				object srcVal = p.GetValue(source);
				p.SetValue(target, srcVal);
			}
		}

	}
}
