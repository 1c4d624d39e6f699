/*
 * Keeps a list of applications in an XML file whose root element holds one AppData element per
 * entry, with name, folder, executable, icon and argument attributes. The constructor loads the
 * file and drops duplicate names. It falls back to a fresh empty document when the file is missing
 * or unreadable. The index getters read the node list cached by the latest AppNum or CheckApps
 * call, so call AppNum after edits before reading by index. Edits change only the in-memory
 * document, and SaveXML writes it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace IxnoDex
{
	public class AppReader
	{
		XmlDocument _doc;
		string _xmlPath;

		private const string attAppName = "AppName";
		private const string attAppPath = "AppPath";
		private const string attAppExe = "AppExe";
		private const string attIconPath = "IconPath";
		private const string attAppArgs = "AppArgs";

		/// <summary>
		/// Snapshot of the entries that the index getters read; only AppNum and CheckApps refresh
		/// it.
		/// </summary>
		private XmlNodeList appDataList;

		readonly string ndRoot = "Applications";
		readonly string ndAppData = "AppData";

		public AppReader(string xmlPath)
		{
			_doc = new XmlDocument();
			_xmlPath = xmlPath;

			if(File.Exists(_xmlPath))
			{
				try
				{
					LoadDoc(_xmlPath);
					CheckApps();
				}
				catch(Exception e)
				{
					Obraro.BugReporter.ReportBug(801, xmlPath, e);
					CreateNew();
				}
				// A document that loads but has no root element makes AppNum fail and return -1,
				// which also triggers a reset.
				if(AppNum < 0) CreateNew();
			}
			else
			{
				CreateNew();
			}
		}

		/// <summary>
		/// Replaces the document with a declaration and an empty root, then saves at once so the
		/// file exists on disk.
		/// </summary>
		private void CreateNew()
		{
			_doc = new XmlDocument();
			XmlNode docNode = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			_doc.AppendChild(docNode);

			XmlNode appNode = _doc.CreateElement(ndRoot);
			_doc.AppendChild(appNode);
			SaveXML();
		}
		/// <summary>
		/// Recounts the entries and refreshes the cached list as a side effect; returns -1 when
		/// counting throws, such as with no root element.
		/// </summary>
		public int AppNum
		{
			get
			{
				try
				{
					appDataList = _doc.DocumentElement.SelectNodes(ndAppData);
					return appDataList.Count;
				}
				catch
				{
					Obraro.BugReporter.ReportBug(802);
					return -1;
				}
			}
		}
		/// <summary>
		/// Keeps the first entry of each name and removes the later ones; the file is saved only
		/// when something was removed.
		/// </summary>
		public void CheckApps()
		{
			try
			{
				appDataList = _doc.DocumentElement.SelectNodes(ndAppData);
				int startCount = appDataList.Count;
				List<string> nameCheck = new List<string>();
				for(int i = 0; i < appDataList.Count; i++)
				{
					XmlNode node = appDataList[i];
					string name = ((XmlElement)node).GetAttribute(attAppName);
					if(nameCheck.Contains(name))
						_doc.DocumentElement.RemoveChild(appDataList[i]);
					else nameCheck.Add(name);
				}
				appDataList = _doc.DocumentElement.SelectNodes(ndAppData);
				if(appDataList.Count != startCount)
					SaveXML();
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(806, e);}
		}
		public string AppName(int index)
		{
			XmlNode node = appDataList[index];
			return GetNodeString((XmlElement)node, attAppName, "");
		}
		public string AppPath(int index)
		{
			XmlNode node = appDataList[index];
			return GetNodeString((XmlElement)node, attAppPath, "");
		}
		public string AppExe(int index)
		{
			XmlNode node = appDataList[index];
			return GetNodeString((XmlElement)node, attAppExe, "");
		}
		public string AppIconPath(int index)
		{
			XmlNode node = appDataList[index];
			return GetNodeString((XmlElement)node, attIconPath, "");
		}
		public string AppArgs(int index)
		{
			XmlNode node = appDataList[index];
			return GetNodeString((XmlElement)node, attAppArgs, "");
		}

		/// <summary>
		/// Splits a full executable path into folder and file and makes the icon path relative to
		/// that folder, e.g. C:\Apps\X\x.exe with C:\Apps\X\i.ico gives folder C:\Apps\X, file
		/// x.exe and icon i.ico.
		/// </summary>
		public void CreateApp(string appName, string appPath, string iconPath)
		{
			string dir = Path.GetDirectoryName(appPath);
			string iPath = iconPath.Replace(dir, "");
			// Trimming comes after the Replace, so the untrimmed folder text is what gets stripped
			// from the icon path.
			dir = dir.Trim(new char[] { '\\' });
			iPath = iPath.Trim(new char[] { '\\' });
			string file = Path.GetFileName(appPath);
			CreateApp(appName, dir, file, iPath);
		}
		public void CreateApp(string appName, string appPath, string appExe, string iconPath)
		{
			// Single quotes become acute accents so the name can sit inside the single-quoted
			// XPath literal below.
			if(appName.Contains("'")) appName = appName.Replace("'", "´");
			try
			{
				//check if allready exists
				string xpath = ndAppData + "[@AppName='" + appName + "']";
				XmlNodeList nodes = _doc.DocumentElement.SelectNodes(xpath);
				// Removing any existing entry with the same name keeps names unique, as CheckApps
				// expects.
				foreach(XmlNode node in nodes)
				{
					_doc.DocumentElement.RemoveChild(node);
				}
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(803, appName, e); }

			try
			{
				// The new entry goes at the end of the list; nothing is saved here.
				XmlNode entryNode = _doc.CreateNode("element", ndAppData, "");
				_doc.DocumentElement.AppendChild(entryNode);
				XmlElement entryElement = (XmlElement)entryNode;
				if(entryElement != null)
				{
					entryElement.SetAttribute(attAppName,appName);
					entryElement.SetAttribute(attAppPath, appPath);
					entryElement.SetAttribute(attAppExe,appExe);
					entryElement.SetAttribute(attIconPath, iconPath);
				}
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(807, e); }
		}

		/// <summary>
		/// Removes only the first matching entry and does not save.
		/// </summary>
		public void RemoveAppFromList(string appName)
		{
			try
			{
				XmlNode node = GetAppNode(appName);
				if(node != null) _doc.DocumentElement.RemoveChild(node);
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(804, appName, e); }
		}
		public void ChangeName(string appName, string newName)
		{
			try
			{
				XmlNode node = GetAppNode(appName);
				if(node != null)
				{
					XmlElement entryElement = (XmlElement)node;
					if(entryElement != null) entryElement.SetAttribute(attAppName, newName);
				}
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(809, "FROM "+ appName + " TO " + newName, e); }
		}
		/// <summary>
		/// Exchanging the attributes swaps the two entries' positions in document order, which
		/// changes their indices; type records the attribute being swapped for the error report.
		/// </summary>
		public void SwapApps(string appName_1, string appName_2)
		{
			string type = "";
			try
			{
				XmlElement game1 = (XmlElement)GetAppNode(appName_1);
				XmlElement game2 = (XmlElement)GetAppNode(appName_2);
				if(game1 == null || game2 == null) return;

				type = attAppName;
				SwapAttribute(game1, game2, attAppName);
				type = attAppPath;
				SwapAttribute(game1, game2, attAppPath);
				type = attAppExe;
				SwapAttribute(game1, game2, attAppExe);
				type = "AppIcon";
				SwapAttribute(game1, game2, attIconPath);
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(810, appName_1 + " -x- " + appName_2 +" [" + type + "] ", e); }
		}

		void SwapAttribute(XmlElement el1, XmlElement el2, string attName)
		{
			string app1 = el1.GetAttribute(attName);
			string app2 = el2.GetAttribute(attName);
			el1.SetAttribute(attName, app2);
			el2.SetAttribute(attName, app1);
		}

		private XmlNode GetAppNode(string appName)
		{
			XmlNode node = null;
			if(_doc != null)
			{
				// Only the first match is returned, which is enough because CheckApps and
				// CreateApp keep names unique.
				// A name with a single quote is put between double quotes in the XPath filter.
				string quote = appName.Contains("'") ? "\"" : "'";
				string xPath = ndRoot + "//" + ndAppData + "[@AppName=" + quote + appName + quote + "]";
				node = _doc.SelectSingleNode(xPath);
			}
			return node;
		}

		/// <summary>
		/// Returns def only when the element is null.
		/// </summary>
		private string GetNodeString(XmlElement el, string attName, string def)
		{
			string retVal = def;
			if(el != null)
			{
				try
				{
					retVal =  el.GetAttribute(attName);
				}
				catch{ Obraro.BugReporter.ReportBug(805, attName); }
			}
            return retVal;
		}

		private void LoadDoc(string _xmlPath)
		{
			using(FileStream fs = new FileStream(_xmlPath,
															FileMode.Open, FileAccess.Read,
															FileShare.Read))
			{
				_doc.Load(fs);
			}
		}

		/// <summary>
		/// Failures are reported, not thrown, so callers see no error.
		/// </summary>
		public void SaveXML()
		{
			try
			{
				Utils.SaveXML(_doc, _xmlPath, true);
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(808, _xmlPath, e); }
		}

		public void CreateBackup()
		{
			// The backup name comes from replacing .xml, e.g. apps.xml becomes apps_backup.xml; an
			// existing backup is never overwritten, so the first one is kept.
			string bPath = _xmlPath.Replace(".xml", "_backup.xml");
			try
			{
				if(!File.Exists(bPath))
				{
					Utils.SaveXML(_doc, bPath, true);
				}
			}
			catch(Exception e){ Obraro.BugReporter.ReportBug(808, bPath, e); }
		}
	}
}
