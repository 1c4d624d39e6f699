/*
 * Shows one counter value for a player on a WPF canvas, as an image picked from a folder of sorted
 * images, as text, or both. The constructor resolves the counter ID once from the definition.
 * Teken then loads the images, builds the controls, shows the current value and registers for
 * play-bell events, so it needs a non-null parent player and level. The value changes either
 * through Update polling a VoorwerpManager or through PushTellerWijziging, and both redraw through
 * UpdateControls. Vernietig removes the controls and drops the parent references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Obraro
{
	public class TellerDisplayManager : IWisbaar
	{
		private Canvas _container;
		private Image _img;
		public DefTemplateTellerDisplay Definition { get; private set; }
		public SpelerManager ParentSpeler { get; private set; }
		public Level ParentLevel { get; private set; }
		public string TellerID { get; private set; }

		private ObraroTextControl _tekst = null;
		/// <summary>
		/// Starts at 0, so until an update arrives the first image and the text "0" are shown.
		/// </summary>
		private int _curValue = 0;
		private List<BitmapImage> _bmps = new List<BitmapImage>();

		public TellerDisplayManager(SpelerManager parent, DefTemplateTellerDisplay def)
		{
			this.ParentSpeler = parent;
			this.ParentLevel = parent == null ? null : parent.ParentLevel;
			this.Definition = def;
			// GetSpelTellerID reads ParentLevel and ParentSpeler, so both must be assigned before
			// this call.
			this.TellerID = GetSpelTellerID(def);
		}

		public void Vernietig()
		{
			_img = Lib.Controls.Remove(_img);
			_tekst = Lib.Controls.Remove(_tekst);
			_container = Lib.Controls.Remove(_container);
			ParentSpeler = null;
			ParentLevel = null;
			Definition = null;
		}

		public void Teken(Canvas container)
		{
			// maak items
			loadImages();
			createControls(container);
			UpdateControls();

			string[] keys = DefSpelBellen.ItemKeys(ParentSpeler.Index, Definition.ItemGroep);
			ParentLevel.SpelBellen.Register(Definition.SpelBelCodes, keys, StartSpelBellen);
		}

		public void Update(VoorwerpManager voorwerpen)
		{
			// The current value is passed as the default, so an unknown counter keeps the display
			// unchanged. Redrawing happens only when the value differs.
			int newvalue = voorwerpen.GetTeller(this.TellerID, _curValue);
			if (newvalue != _curValue)
			{
				_curValue = newvalue;
				UpdateControls();
			}
		}

		public void PushTellerWijziging(string tellerID, int value)
		{
			// Pushes for other counters are ignored; the IDs are compared with Lib.IsGelijk.
			if (Lib.IsGelijk(this.TellerID, tellerID))
			{
				_curValue = value;
				UpdateControls();
			}
		}

		private void UpdateControls()
		{
			if (_img != null && _bmps.Count > 0)
			{
				// Both ends are clamped. With 3 images, value 5 shows image 2 and value 0
				// shows image 0.
				int imgIndex = Math.Max(0, Math.Min(_curValue, _bmps.Count - 1));//bij 0 blijft ie de eerste staan (die hoort leeg te zijn)
				_img.Source = _bmps[imgIndex];
			}

			if (_tekst != null)
			{
				string newTekst = _curValue.ToString();
				// Fill is skipped when the text is unchanged.
				if (_tekst.CurrentTekst != newTekst)
				{
					_tekst.Fill(newTekst);
				}
			}
		}

		private void loadImages()
		{
			// Cleared so that a repeated Teken reloads the images instead of appending to them.
			if (_bmps != null)
			{
				_bmps.Clear();
			}

			if (Definition != null)
			{
				string imgDir = Definition.ImageDir;
				// An empty ImageDir or a missing folder leaves the list empty. No Image control is
				// then made, and only text can show.
				if (imgDir != string.Empty && ObraroDirectory.Exists(imgDir))
				{
					List<string> files = GetSortedFileList(imgDir);//wordt op alfabetische file naam volgorde gedaan.
					foreach (string file in files)
					{
						// Images that fail to load are skipped, so an index counts loaded images,
						// not files. If the second of three files fails, value 1 shows the third
						// file.
						BitmapImage img = Lib.Images.LeesBitmapImage(file, -1d);
						if (img != null)
						{
							_bmps.Add(img);
						}
					}
				}
			}
		}

		private List<string> GetSortedFileList(string dir)
		{
			List<string> files = new List<string>();
			foreach (string file in ObraroDirectory.GetFiles(dir))
			{
				files.Add(file);
			}

			// Sorted as plain strings, so "img10" comes before "img2"; zero-padded numbers keep a
			// numeric order.
			files.Sort();
			return files;
		}

		private void createControls(Canvas mainCanvas)
		{
			if (Definition != null)
			{
				// Both sides come from Breedte, so the container is square.
				double w = Definition.Breedte;
				double h = Definition.Breedte;

				//display container
				Lib.Controls.Remove(_container);
				_container = new Canvas();
				_container.Width = w;
				_container.Height = h;
				Lib.Controls.SetCenter(_container, Definition.Center);
				mainCanvas.Children.Add(_container);

				//afbeelding
				Lib.Controls.Remove(_img);
				if (_bmps.Count() > 0)
				{
					_img = Lib.Controls.Create<Image>(_container);
					_img.Stretch = System.Windows.Media.Stretch.UniformToFill;
					_img.IsHitTestVisible = false;
				}

				//tekst
				_tekst = Lib.Controls.Remove(_tekst);
				if (Definition.ToonTekst)
				{
					_tekst = new ObraroTextControl(Definition.TekstFeeder, w, h);
					// Centered in the container; a Breedte of 100 puts the text center at (50,
					// 50).
					Lib.Controls.SetCenter(_tekst, new Point(w * 0.5, h * 0.5));
					_tekst.IsHitTestVisible = false;

					_container.Children.Add(_tekst);
				}
			}
		}

		private string GetSpelTellerID(DefTemplateTellerDisplay def)
		{
			string tellerID = string.Empty;
			if (def != null)
			{
				// When a counter definition is found, the ID comes from CalcTellerID with the item
				// group, "Speler" and the player index. Otherwise the raw ID is used, with the
				// player index appended when required: "Punten" for player 2 becomes "Punten2".
				DefSpelTeller tellerDef = ParentLevel.SpelTellers.GetDefFromBasisID(def.TellerID);
				if (tellerDef == null)
				{
					tellerID = def.TellerID;
					if (def.SpecialiseerNaarSpeler)
					{
						tellerID += ParentSpeler.Index;
					}
				}
				else
				{
					string itemGroep = def.ItemGroep;
					string groepGebruiker = "Speler";
					int index = ParentSpeler.Index;
					tellerID = tellerDef.CalcTellerID(itemGroep, groepGebruiker, index);
				}
			}

			return tellerID;
		}

		private void StartSpelBellen(SpelBelItem item)
		{
			// After Vernietig, ParentSpeler is null, so later bells are ignored.
			if (item != null && ParentSpeler != null)
			{
				FrameworkElement element = _container;
				// The item is handed to KeepSpelBelItem with the level before it is started on the
				// container.
				LevelBase.KeepSpelBelItem(ParentLevel, item);
				double schaal = ParentSpeler.SchaalFactor;
				item.Start(element, schaal);
			}
		}
	}
}
