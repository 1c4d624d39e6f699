/*
 * Reads a quiz question XML from the input directory and copies the images it references into the
 * scenario resources. StartInventarisatie picks the XML file, fills the shared _groepen,
 * _mediaItems and _contentPlaatjes lists, and collects every image path it finds along the way.
 * StartScenario then copies the files named in _contentPlaatjes. Inventory therefore has to run
 * first: the fields start out empty, so without it no content is copied.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Obraro
{
	public abstract class KwisScenarioBase : ScenarioBase
	{
		/// <summary>
		/// The content step copies only what inventory collected into _contentPlaatjes. The other
		/// three steps are inherited helpers.
		/// </summary>
		public override void StartScenario(ScenarioStartData data)
		{
			HlprSchrijfConfigSchema(data);
			SchrijfContent(data);
			HlprCopyExe(data);
			HlprCreateSettings(data);
		}

		private void SchrijfContent(ScenarioStartData data)
		{
			string targetDir = data.GetScenarioResourcePad(DefItem.ContentDir);
			// Each collected path is taken as relative to the ContentDir folder under the input
			// directory.
			string sourceDir = Path.Combine(data.InputDir, DefItem.ContentDir);
			var sourcePaden = new List<string>();
			foreach (var pad in _contentPlaatjes)
			{
				string sourcePad = Path.Combine(sourceDir, pad);
				sourcePaden.Add(sourcePad);
			}

			HlprCopyFiles(sourcePaden, targetDir, "Schrijven content bestanden:", data);
		}

		protected void LeesGroepen(XmlElement rootNode, List<CGroep> groepen, List<string> contentPlaatjes)
		{
			if (rootNode != null && groepen != null && contentPlaatjes != null)
			{
				// "//Groep" matches Groep elements at any depth, not only children of the root.
				// Elements with the same Naam merge into one CGroep, and their items are appended
				// in document order.
				var nodes = rootNode.SelectNodes("//Groep");
				foreach (XmlNode node in nodes)
				{
					var groep = GetOrCreateGroep(node, groepen);
					if (groep != null)
					{
						LeesItems(groep, node);
					}
				}

				// Images are gathered only after all groups are read. For each group its own image
				// comes first, then its items' images, and empty values and duplicates are
				// skipped.
				foreach (var groep in groepen)
				{
					AddNonEmptyNewItem(contentPlaatjes, groep.Plaatje);
					foreach (var item in groep.Items)
					{
						AddNonEmptyNewItem(contentPlaatjes, item.Plaatje);
					}
				}
			}
		}

		protected virtual CGroep GetOrCreateGroep(XmlNode node, List<CGroep> groepen)
		{
			CGroep
				nieuweGroep = null;

			// A named group is matched case by case through Lib.IsGelijk. An unnamed group gets a
			// generated Naam and an empty OrgNaam, which is how the two kinds stay apart.
			var naam = XmlHelper.GetStringAttribute(node, "Naam", string.Empty);
			if (string.IsNullOrEmpty(naam))
			{
				var namen = groepen.Select(x => x.Naam).Distinct().ToList();
				naam = NewGroepNaam(namen);
				nieuweGroep = new CGroep(node, naam, "");
				groepen.Add(nieuweGroep);
			}
			else
			{
				nieuweGroep = groepen.FirstOrDefault(x => Lib.IsGelijk(x.Naam, naam));
				if (nieuweGroep == null)
				{
					nieuweGroep = new CGroep(node, naam, naam);
					groepen.Add(nieuweGroep);
				}
			}

			return nieuweGroep;
		}

		private void AddNonEmptyNewItem(List<string> targetList, string value)
		{
			if (!(string.IsNullOrEmpty(value)) && !Lib.BevatString(targetList, value))
			{
				targetList.Add(value);
			}
		}

		private void LeesItems(CGroep targetGroep, XmlNode groepNode)
		{
			if (groepNode != null)
			{
				var itemNodes = groepNode.SelectNodes("Item");
				foreach (XmlNode itemNode in itemNodes)
				{
					// An item without its own MediaNaam falls back to the name of its group.
					var item = new CItem(itemNode, targetGroep.Naam);
					targetGroep.Items.Add(item);
				}
			}
		}

		private string NewGroepNaam(IEnumerable<string> namen)
		{
			var werknaam = "";

			var cnt = 0;
			// werknaam starts empty, so the loop runs at least once. For example, if g1_cat and
			// g2_cat already exist, it tries both and returns g3_cat.
			while (string.IsNullOrEmpty(werknaam) || Lib.BevatString(namen, werknaam))
			{
				cnt++;
				werknaam = "g" + cnt.ToString() + "_cat";
			}

			return werknaam;
		}

		public override void StartInventarisatie(ScenarioStartData data)
		{
			string xmlPad = GetVraagXml(data);
			if (string.IsNullOrEmpty(xmlPad))
			{
				var notification = "Geen xml-bestand met vragen gevonden.";
				data.InventarisatieFout(notification);
			}
			else
			{
				// A missing or unreadable file yields a null root, which is reported as an
				// inventory error.
				var root = GetVraagRoot(xmlPad);
				if (root != null)
				{
					// The lists are replaced, not cleared, so running inventory again does not add
					// to earlier results.
					_contentPlaatjes = new List<string>();
					_groepen = new List<CGroep>();
					_mediaItems = new List<CMediaItem>();

					LeesGroepen(root, _groepen, _contentPlaatjes);
					LeesMediaItems(root, _mediaItems, _contentPlaatjes);
				}
				else
				{
					var notification = "Xml-bestand met vragen kon niet gelezen worden: " + xmlPad;
					data.InventarisatieFout(notification);
				}
			}
		}

		private string GetVraagXml(ScenarioStartData data)
		{
			var owitPad = string.Empty;

			var paden = Directory.GetFiles(data.InputDir);
			// The search does not enter subdirectories. After sorting, the first file with an .xml
			// extension wins, and an empty string means none was found.
			foreach (string pad in paden.OrderBy(x => x))
			{
				if (string.IsNullOrEmpty(owitPad) && Lib.IsGelijk(Path.GetExtension(pad), ".xml"))
				{
					owitPad = pad;
				}
			}

			return owitPad;
		}

		private XmlElement GetVraagRoot(string pad)
		{
			XmlElement
				rootNode = null;

			if (!(string.IsNullOrEmpty(pad)) && File.Exists(pad))
			{
				// If Load throws, rootNode stays null and the caller reports the file as
				// unreadable.
				try
				{
					var xmlDoc = new XmlDocument();
					xmlDoc.Load(pad);

					rootNode = xmlDoc.DocumentElement;
					rootNode = XmlHelper.RemoveSchemaFromXml(rootNode);
				}
				catch
				{
					// Ok, geen xml
				}
			}
			return rootNode;
		}

		protected class CGroep
		{
			public string Naam { get; private set; }
			public string OrgNaam { get; private set; }
			public string Plaatje { get; private set; }
			public List<CItem> Items { get; private set; }
			public CGroep(XmlNode node, string naam, string orgNaam)
			{
				Naam = naam;
				OrgNaam = orgNaam;
				Plaatje = XmlHelper.GetStringAttribute(node, "Plaatje", string.Empty);
				Items = new List<CItem>();
			}
		}

		protected class CItem
		{
			public string MediaNaam;
			public string Plaatje;
			public string Vraag;
			public string Uitleg;
			/// <summary>
			/// Each item has four answer slots. Unfilled slots keep "#" with value "0", and the
			/// first slot defaults to "1". For example, two Optie nodes overwrite slots 0 and 1, a
			/// missing Waarde keeps that slot's default, and a fifth Optie is ignored.
			/// </summary>
			public string[] Opties = { "#", "#", "#", "#" };
			public string[] Waarden = { "1", "0", "0", "0" };

			public CItem(XmlNode node, string groepMediaNaam)
			{
				MediaNaam = XmlHelper.GetStringAttribute(node, "MediaNaam", groepMediaNaam);
				Plaatje = XmlHelper.GetStringAttribute(node, "Plaatje", string.Empty);
				Vraag = XmlHelper.GetNodeText(node, "Vraag", string.Empty);
				Uitleg = XmlHelper.GetNodeText(node, "Uitleg", string.Empty);

				if (node != null)
				{
					var optieNodes = node.SelectNodes("Optie");
					int i = -1;
					foreach (XmlNode optieNode in optieNodes)
					{
						i++;
						if ((i < Opties.Length) && (optieNodes != null))
						{
							Opties[i] = optieNode.InnerText;
							Waarden[i] = XmlHelper.GetStringAttribute(optieNode, "Waarde", Waarden[i]);
						}
					}
				}
			}
		}

		protected void LeesMediaItems(XmlElement rootNode, List<CMediaItem> mediaItems, List<string> contentPlaatjes)
		{
			if (rootNode != null)
			{
				var nodes = rootNode.SelectNodes("//MediaItem");
				foreach (XmlNode node in nodes)
				{
					var naam = XmlHelper.GetStringAttribute(node, "Naam", string.Empty);
					if (!(string.IsNullOrEmpty(naam)))
					{
						// Media items are unique by name, so only the Bestand of the first
						// occurrence joins _contentPlaatjes. MediaItem nodes without a Naam are
						// skipped.
						var mediaItem = mediaItems.FirstOrDefault(x => Lib.IsGelijk(x.Naam, naam));
						if (mediaItem == null)
						{
							mediaItem = new CMediaItem(node);
							mediaItems.Add(mediaItem);
							AddNonEmptyNewItem(contentPlaatjes, mediaItem.Bestand);
						}
					}
				}
			}
		}

		protected class CMediaItem
		{
			public string Naam { get; private set; }
			public string Bestand { get; private set; }
			public string GeluidCode { get; private set; }
			public CMediaItem(XmlNode node)
			{
				Naam = XmlHelper.GetStringAttribute(node, "Naam", string.Empty);
				Bestand = XmlHelper.GetStringAttribute(node, "Bestand", string.Empty);
				GeluidCode = XmlHelper.GetStringAttribute(node, "GeluidCode", string.Empty);
			}
		}

		protected List<CMediaItem> _mediaItems = new List<CMediaItem>();

		protected List<CGroep> _groepen = new List<CGroep>();

		protected List<string> _contentPlaatjes = new List<string>();

		protected override void RegisterInputDir()
		{
			// The input directory is required, because both the question XML and the content
			// folder are read from it.
			InputDirNodig = true;
			InputDirOms = "Input directory moet xml met vragen bevatten en een content directory met media items.";
		}

		public override void DocumentParameters(XmlElement div)
		{
		}

		protected override void RegisterArgs()
		{
		}
	}
}
