/*
 * Exports a ribbon module via MEF whose tabs come from an external assembly when it can be loaded.
 * The constructor installs a single default tab first, then loads three DLLs in order. Only if all
 * three exist does reflection call Init, whose returned list replaces the tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;

namespace SnapAddy_Client
{
	[Export(typeof(IExternalModule))]
	public class SnapAddy_ClientRibbon : IExternalModule
	{
		public string Name
		{
			get
			{
				return "RenraNex snapAddy API";
			}
		}

		public List<RibbonTab> Tabs
		{
			get
			{
				return this._tabs;
			}
		}

		public SnapAddy_ClientRibbon()
		{
			// Ensures Tabs is non-null even when a DLL is missing, since those branches only log.
			this.SetTab();
			try
			{
				string dllPath = CobraMain.SystemPath + "RenraNex\\SelreNex.dll";
				if (!File.Exists(dllPath))
				{
					File.AppendAllText(Path.GetTempPath() + "cobra_snapADDYapi.log", string.Format("{0} -> SelreNex.dll nicht gefunden", DateTime.UtcNow));
				}
				else
				{
					// Dependencies are loaded before the API assembly so its types can resolve
					// them.
					Assembly.UnsafeLoadFrom(dllPath);
					dllPath = CobraMain.SystemPath + "RenraNex\\log4net.dll";
					if (!File.Exists(dllPath))
					{
						File.AppendAllText(Path.GetTempPath() + "cobra_snapADDYapi.log", string.Format("{0} -> log4net.dll nicht gefunden", DateTime.UtcNow));
					}
					else
					{
						Assembly.UnsafeLoadFrom(dllPath);
						dllPath = CobraMain.SystemPath + "RenraNex\\SnapAddyApi\\SnapAddy_API.dll";
						if (!File.Exists(dllPath))
						{
							File.AppendAllText(Path.GetTempPath() + "cobra_snapADDYapi.log", string.Format("{0} -> SnapAddy_API.dll nicht gefunden", DateTime.UtcNow));
						}
						else
						{
							Type type = Assembly.UnsafeLoadFrom(dllPath).GetType("SnapAddy_API.Program");
							object program = Activator.CreateInstance(type);
							MethodInfo method = type.GetMethod("Init");
							// Init must return a List<RibbonTab>, otherwise the cast throws and
							// the catch applies.
							this._tabs = (List<RibbonTab>)method.Invoke(program, null);
						}
					}
				}
			}
			catch (Exception ex)
			{
				File.AppendAllText(Path.GetTempPath() + "cobra_snapADDYapi.log", string.Format("{0} -> SnapAddy_API_Client: Server Dateien nicht gelesen - {1}\n", DateTime.UtcNow, ex));
				// Restores the default tab, discarding anything partially assigned.
				this.SetTab();
			}
		}

		private void SetTab()
		{
			this.tab = new RibbonTab("snapAddy");
			this._tabs = new List<RibbonTab> { this.tab };
		}
		private List<RibbonTab> _tabs;

		private RibbonTab tab;
	}
}
