/*
 * Builds and runs one tile on a Surface ScatterView. Each tile is a ScatterViewItem whose content
 * grid is assembled in the constructor from the ConfigReader entry chosen by ID, as an image,
 * video, document, scroll, web, list/form or input tile. A closed tile sits small at its home
 * point TarX/TarY. PrepareOpenItem or the open button lead to OpenThisItem, which lifts the tile
 * from MainScatter into TopScatter, animates centre, angle and size to values from
 * CalculateTargetData, and loads the heavy content (pages, scroll image, media) once the animation
 * completes. CloseItem animates the tile back home, releases that content and returns it to
 * MainScatter. Tiles coordinate through static MainControl state such as OpenTile, NextTile,
 * OpenItems, the playing media fields and the virtual keyboard, and AddButtonHandlers must be
 * called after construction before any button reacts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using Microsoft.Surface.Presentation.Controls;
using Xceed.Wpf.Toolkit;
using Microsoft.Surface.Presentation.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Input;
using Obraro;
using System.Linq;
using System.Xml.Linq;

namespace ZentaTra
{
    /// <summary>
    /// One tile of the display, identified by ID; every ConfigReader lookup in this class is keyed
    /// by that ID, and ID modulo MainControl.spotNum selects the per-spot NoFlip setting.
    /// </summary>
    public class TileItem : ScatterViewItem
    {
        #region Buttons
        /// <summary>
        /// These button properties stay null for tile types whose Init method does not create them,
        /// so every later use checks for null first; CloseButton is the exception, created by every
        /// Init path and used unchecked in the constructor.
        /// </summary>
        public SurfaceButton CloseButton { get; private set; } = null;
        public SurfaceButton OpenButton { get; private set; } = null;
        public SurfaceButton PlayButton { get; private set; } = null;
        public SurfaceButton PauseButton { get; private set; } = null;
        /// <summary>
        /// InfoButton and InfoCloseButton are created only by AddText, so they exist only when the
        /// config says the tile has text; both are wired to Info_Click, which toggles the text.
        /// </summary>
        public SurfaceButton InfoButton{ get; private set; } = null;
        public SurfaceButton InfoCloseButton{ get; private set; } = null;
        public SurfaceButton SizeButton{ get; private set; } = null;

        /// <summary>
        /// Created only when App(ID) is set and the file at the config-file directory joined with
        /// _appPath exists; it is shown by ShowButtons and disabled while a launched app's wait
        /// timer runs.
        /// </summary>
        private SurfaceButton _launchButton = null;
        #endregion
 
        #region Variables

        /// <summary>
        /// True while OpenThisItem runs its setup and from the start of a close until the close
        /// animation completes; CloseItem ignores calls while it is set, and the media methods skip
        /// their button fades then.
        /// </summary>
        public bool isClosing = false;

        /// <summary>
        /// Guards RotateItem so that a second tap during the 0.5 s quarter turn is ignored instead
        /// of starting a competing animation.
        /// </summary>
        private bool isRotating = false;

        /// <summary>
        /// When true, OpenThisItem skips the extra z-index raise that IsFlip mode would otherwise
        /// apply to this tile.
        /// </summary>
        public bool NoFlip = false;

        /// <summary>
        /// vbText is a Viewbox holding cvText, the canvas on which input captions and fields are
        /// laid out in item units; the Viewbox scales that layout to the tile's current size.
        /// </summary>
        private Viewbox vbText;
        private Canvas cvText;
        /// <summary>
        /// Seek bar for video tiles: _slSeek is the drawn slider, _sslSeek a nearly invisible
        /// SurfaceSlider stacked over it that takes the touch, and _grdSeek holds both; all three
        /// stay null unless AddSlider runs.
        /// </summary>
        private Obraro.Slider _slSeek;
        private SurfaceSlider _sslSeek;
        private Grid _grdSeek;
        private Viewbox _vbTitle;
        private TextBox _tbTitle;
        /// <summary>
        /// The real title text, kept so ShowTitle can put it back after HideTitle has swapped in
        /// the placeholder.
        /// </summary>
        private string _title;
        #endregion

        /// <summary>
        /// Running vertical offset on cvText where the next input caption or field goes; AddCaption
        /// and AddTextBox read it for their top margin and then advance it.
        /// </summary>
        private int yMarg = 0;
        /// <summary>
        /// Maps each caption or field box to its config SubItem so focus and text events can write
        /// edits back; CloseItem also uses it to tell whether the on-screen keyboard is typing into
        /// one of this tile's boxes.
        /// </summary>
        private Dictionary<TextBox, ConfigReader.SubItem> SubItemList = new Dictionary<TextBox, ConfigReader.SubItem>();

        /// <summary>
        /// Initialiseer item met tekst.
        /// </summary>
        public TileItem(int ID, ConfigReader config)
        {
            // The config must be stored first, because every following line reads per-item
            // settings through _config with this ID.
            _config = config;
            this.ID = ID;

            // NoFlip is read per spot, not per item: with spotNum 8, IDs 3 and 11 both read spot
            // 3's setting.
            NoFlip= _config.NoFlip(ID % MainControl.spotNum);

            // ItemType drives all later branching through CheckType; it may still be replaced by
            // "web" below when a URL is configured.
            ItemType = _config.GetItemType(this.ID);

            _name = _config.GetItemName(this.ID);
            // _isTotaal is forced false for video tiles here, while the IsTotaal property reads
            // the config directly, so for a video tile the field and the property can differ.
            _isTotaal = _config.TotalTileImage(this.ID);
            if (_config.GetItemTypeIsVideo(this.ID)) _isTotaal = false;

            _hAlign = _config.GetHorizontalAlignment(this.ID);
            _vAlign = _config.GetVerticalAlignment(this.ID);

            // A negative FixedRotation makes CloseItem pick a random quarter turn; the vertical
            // layout forces 0 so those tiles always come to rest upright.
            FixedRotation = _config.FixedTileRotation(this.ID);
            if (_config.IsVertical) FixedRotation = 0;

            // The tile takes part in idle animation when any of the three config flags is set:
            // per-tile rotation, full rotation or jump animation.
            DoIdleAnimation = (_config.RotateTileItem(this.ID) || _config.FullRotation)||_config.isJumpAnimation;

            // A configured URL turns the tile into a web tile regardless of its configured type.
            if (_config.GetURL(this.ID) != string.Empty) ItemType = "web";

            // _appPath is readonly and only assigned here, so it stays null for tiles without an
            // app; InitImageItem and InitAVItem check App(ID) again before using it.
            if (_config.App(this.ID) != "") _appPath = _config.AppPath(this.ID);

            // The branches are tried in this order and the first match wins. CheckType is a
            // substring test of ItemType inside the pattern, so "film" matches the first branch.
            // The doc and scroll branches skip InitItem because they set up their own style,
            // border and grid.
            if (CheckType("video|film|media"))
            {
                MediaPath = _config.GetContentFilePath(this.ID);
                ImagePath = _config.GetStillFilePath(this.ID);
                InitItem();
                InitAVItem();
            }
            else if (CheckType("doc"))
            {
                MediaPath = _config.GetContentFilePath(this.ID);
                ImagePath = _config.GetStillFilePath(this.ID);
                InitDocItem();
            }
            else if (CheckType("scroll"))
            {
                MediaPath = _config.GetContentFilePath(this.ID);
                ImagePath = _config.GetStillFilePath(this.ID);
                InitScrollItem();
            }
            else if (CheckType("web"))
            {
                // With a URL the page address becomes MediaPath and the content file serves as the
                // tile picture; without one both paths come from the content and still file
                // settings as for other types.
                if (_config.GetURL(this.ID) != "")
                {
                    MediaPath = _config.GetURL(this.ID);
                    ImagePath = _config.GetContentFilePath(this.ID);
                }
                else
                {
                    MediaPath = _config.GetContentFilePath(this.ID);
                    ImagePath = _config.GetStillFilePath(this.ID);
                }
                InitItem();
                InitWebItem();
            }
            else if ("lijst|list|form".Contains(ItemType))
            {
                ImagePath = _config.GetContentFilePath(this.ID);
                InitItem();
                InitListItem();
            }
            else if("input".Contains(ItemType))
            {
                ImagePath = _config.GetContentFilePath(this.ID);

                InitItem();
                InitInputItem();
            }
            else
            {
                ImagePath = _config.GetContentFilePath(this.ID);

                InitItem();
                InitImageItem();
            }

            // The number label and title are added after the type-specific Init because both are
            // placed in ItemGrid, which only exists once Init has run.
            if (_config.Numbered) addNumber();

            // For input tiles with ShowInputTitle, AddSubItems has already stored the Title field
            // as this item's title via SetTitle, so GetTitle here returns that field's text.
            if (_config.GetTitle(ID) != "") AddTitle(_config.GetTitle(ID));

            // A ButtonMargin of 8 keeps the margins set by the Init methods, which use 8 for the
            // media buttons; any other value repositions them. For a video tile with text,
            // play/pause shift left and info buttons shift right by tm so they sit side by side:
            // TileButtonSize 40 gives tm 30, so PlayButton gets Margin (-30, m, 30, m).
            if (_config.ButtonMargin!=8)
            {
                var tm=0.0;
                if (_config.GetHasText(ID)&&CheckType("video|film|media"))
                {
                    tm=_config.TileButtonSize*0.75;
                }
                var m=_config.ButtonMargin;
                // The close button keeps its left, right and bottom margins at 0 and only moves
                // down by m from its existing top.
                CloseButton.Margin=new Thickness(0,CloseButton.Margin.Top+m,0,0);
                if (PlayButton != null)  PlayButton.Margin=new Thickness(-tm,m,tm,m);
                if (PauseButton != null) PauseButton.Margin=new Thickness(-tm,m,tm,m);
                if (InfoButton != null) InfoButton.Margin=new Thickness(tm,m,-tm,m);
                if (InfoCloseButton != null) InfoCloseButton.Margin=new Thickness(tm,m,-tm,m);
            }

            // Preview handlers tunnel, so they see every touch and click inside the tile,
            // including on its buttons, before any child does; they open a closed tile or refresh
            // an open one.
            base.PreviewTouchDown += TileItem_PreviewTouchDown;
            base.PreviewMouseDown += TileItem_PreviewMouseDown;

            base.PreviewTouchUp += TileItem_PreviewTouchUp;
            base.PreviewMouseUp += TileItem_PreviewMouseUp;
        }

        #region Load Content


        /// <summary>
        /// Builds a candidate path by trimming dots from both ends of ImagePath and appending ext;
        /// when that file exists, ImagePath is switched to it as a side effect and true is
        /// returned.
        /// </summary>
        private bool FileWithExtensionExists(string ext)
        {
            string chext=ImagePath.Trim('.');
            chext+=ext;
            if (File.Exists(chext))
            {
                ImagePath=chext;
                return true;
            }
            return false;
        }
        /// <summary>
        /// For an ImagePath with no extension: an existing .jpg sibling is used first, then .png;
        /// otherwise the file's header is inspected, and a JPEG or PNG is renamed on disk with the
        /// matching extension, so the next start finds it through the first two checks. Returns
        /// false when the file is absent or of another type.
        /// </summary>
        private bool CheckExtension()
        {
            if (FileWithExtensionExists(".jpg")) return true;
            if (FileWithExtensionExists(".png")) return true;
            if (!File.Exists(ImagePath)) return false;
            string newPath="";
            ZentaTraToolbox.ImageType ityp=ZentaTraToolbox.GetFileImageTypeFromHeader(ImagePath);
            if (ityp==ZentaTraToolbox.ImageType.JPEG) newPath=ImagePath.Trim('.')+".jpg";
            if (ityp==ZentaTraToolbox.ImageType.PNG) newPath=ImagePath.Trim('.')+".png";

            if (newPath!="")
            {
                File.Move(ImagePath, newPath);
                ImagePath=newPath;
                return true;
            }
            return false;
        }
        private void FixExtension()
        {
        }
        /// <summary>
        /// Fills _biPlaatje, the bitmap shared by the background, tile and still views. When
        /// CheckExtension fails the method returns early and _biPlaatje keeps its previous value.
        /// </summary>
        private void LoadBackgroundImage()
        {
            if (Path.GetExtension(ImagePath)==string.Empty)
            {
                if (!CheckExtension()) return;
            }
            else FixExtension();
            // With hasThumbs the same file name is loaded from a "thumbs" folder beside the image,
            // for example content\a.jpg becomes content\thumbs\a.jpg; LoadLargeVersion later swaps
            // in the "fullSize" copy when the tile opens.
            if (ItemToolbox.hasThumbs)
            {
                String f = Path.GetFileName(ImagePath);
                String pf = Path.GetDirectoryName(ImagePath);
                pf = Path.Combine(pf, "thumbs");
                f = Path.Combine(pf, f);
                _biPlaatje = ItemToolbox.LoadBitmapImage(f);
            }
            else
                _biPlaatje = ItemToolbox.LoadBitmapImage(ImagePath);
        }
        /// <summary>
        /// Initialiseer algemene zaken voor item.
        /// </summary>
        private void InitItem()
        {
            // Shared setup for image, video, web, list and input tiles; doc and scroll tiles run
            // their own variant of these steps.
            SetStyle();

            ItemToolbox.setBorder(this);

            // The ID padded to at least two digits, 7 becomes "07", used to build element names
            // such as "MV07" and "BG07".
            _txtID = ID.ToString();

            if (_txtID.Length < 2)
            {
                _txtID = "0" + _txtID;
            }
            // ItemGrid becomes the item's whole content; every view, button and label is added to
            // it as a child and layered by its ZIndex.
            ItemGrid = new Grid();
            base.Content = ItemGrid;

            LoadBackgroundImage();

            // BackView is the full picture at ZIndex 10; unless the tile is in total-image mode it
            // starts invisible and OpenThisItem raises its opacity once the tile is open.
            BackView = addBackGround(ItemGrid, _biPlaatje, _config.TotalTileImage(ID));
            if (!_config.TotalTileImage(ID)) BackView.Opacity=0;
            // Low deceleration values let a flicked tile glide and spin for a while before it
            // stops.
            Deceleration = 0.1;
            AngularDeceleration = 0.02;

            MouseWheel += TileItem_MouseWheel;
            SizeChanged += TileItem_SizeChanged;
            // The container does not stay active after a touch ends, and IsTopmostOnActivation
            // brings a touched tile to the front of its ScatterView.
            ContainerStaysActive = false;
            IsContainerActive = false;
            IsTopmostOnActivation = true;

            SetBackgroundColor();
            if (_config.GetTileShadowSize(ID)>0) AddShadow();
        }
        private void SetStyle()
        {
            // The style is looked up by resource key, so it follows whatever "ScatterItem"
            // resource is in scope; MaxWidth and MaxHeight from config cap both wheel scaling and
            // hand scaling, until showInfo changes MaxHeight.
            SetResourceReference(StyleProperty, "ScatterItem");
            MaxWidth=MaxHeight=_config.GetMaxSize(ID);
        }
        private void SetBackgroundColor()
        {
            // Only transparent tiles are changed: activation effects, border, the actions of the
            // template's first trigger, the background and the template part named "shadow" are
            // removed. Any failure is reported under code 841 and the background is still set to
            // transparent afterwards.
            if (_config.IsTransparent(ID))
            {
                ShowsActivationEffects=false;
                BorderThickness=new Thickness(0);
                try
                {
                    // ApplyTemplate must come first so that Template and its named parts exist
                    // before Triggers and FindName are used.
                    ApplyTemplate();
                    Template.Triggers[0].EnterActions.Clear();
                    BorderBrush=Brushes.Transparent;
                    Background=null; // probeer achtergrond van locaal thema helemaal te verwijderen
                    SurfaceShadowChrome s=Template.FindName("shadow", this) as SurfaceShadowChrome;
                    // schaduw uitschakelen
                    s.Visibility=Visibility.Hidden;
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(841, e);
                }
                Background=Brushes.Transparent;
            }
        }
        private void AddShadow()
        {
            // A black shadow at half opacity, direction 300 and depth taken from the per-tile
            // shadow size, applied to BackView only, so it follows the background picture rather
            // than the whole item.
            DropShadowEffect shadow= new DropShadowEffect();
            shadow.Direction=300; shadow.ShadowDepth=_config.GetTileShadowSize(ID); shadow.Opacity=0.5; shadow.Color=Color.FromArgb(255, 0, 0, 0);
            BackView.Effect=shadow;
        }
        /// <summary>
        /// Initialiseer beeldobject.
        /// </summary>
        private void InitImageItem()
        {
            // Text comes first so the info buttons exist; TileView at ZIndex 999 covers the grid
            // while closed, and the open button at ZIndex 1000 sits over it so a tap on a closed
            // tile lands on the open button.
            AddText();

            CloseButton = addCloseButton(ItemGrid,false);
            SizeButton = addSizeButton(ItemGrid,false);

            if (_config.App(ID) != "")
            {
                // The app path is resolved against the directory of the file stored in
                // Application.Current.Properties["ConfigFilePath"], and the launch button is added
                // only when that file exists.
                string cfPath = Path.GetDirectoryName(Application.Current.Properties["ConfigFilePath"].ToString());

                string path = Path.Combine(cfPath, _appPath);

                if (File.Exists(path)) _launchButton = addLaunchButton(ItemGrid,false);
            }

            TileView = addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,false);
            OpenButton=addOpenButton(ItemGrid,false);
            // A tile whose image path still has no extension after CheckExtension, or that points
            // at the placeholder picture, is fully hidden and not hit-testable, so empty slots
            // never show.
            if (!Path.HasExtension(ImagePath) || ImagePath.ToLower().Contains("defaultplaatje.png"))
            {
                Opacity=0;
                IsHitTestVisible=false;
                Visibility=Visibility.Collapsed;
            }
        }
        #endregion
        #region Button stuff
        /// <summary>
        /// isDoc moves the button up by 32 units so it sits in the 32-unit border that doc tiles
        /// draw around their content.
        /// </summary>
        private SurfaceButton addCloseButton(Grid grid, bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            grid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "CloseButton");
            btn.Name="bClose";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 30);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(0,-32,0,0);
            return btn;
        }
        /// <summary>
        /// Created only in singleTouch mode and otherwise returned as null; it is not hit-testable,
        /// so it serves as a marker while the ScatterView handles the actual resizing.
        /// </summary>
        private SurfaceButton addSizeButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn=null;
            if (ZentaTraToolbox.singleTouch)
            {
                btn= new SurfaceButton();

                wGrid.Children.Add(btn);
                btn.IsHitTestVisible=false;
                btn.SetResourceReference(StyleProperty, "SizeButton");
                btn.Name="bSize";
                btn.Loaded += ItemToolbox.Button_Loaded;
                Panel.SetZIndex(btn, 50);
                if (isDoc) btn.Margin= ItemToolbox.calcMargin(0,0,-32,-32);
            }
            return btn;
        }
        /// <summary>
        /// Play (ZIndex 32) and pause (ZIndex 31) overlap; which one shows is decided by opacity,
        /// with ShowButtons starting play at 1 and pause at 0 and PlayMedia and pauseMedia fading
        /// them against each other.
        /// </summary>
        private SurfaceButton addPlayButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "PlayButton");
            btn.Name="bPlay";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 32);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            return btn;
        }
        private SurfaceButton addPauseButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "PauseButton");
            btn.Name="bPause";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 31);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            return btn;
        }
        /// <summary>
        /// Info (ZIndex 52) lies just above its close partner (ZIndex 51); both use the same style
        /// and Info_Click toggles the text whichever is pressed.
        /// </summary>
        private SurfaceButton addInfoCloseButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "TextButton");
            btn.Name="bTextClose";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 51);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            return btn;
        }
        private SurfaceButton addInfoButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "TextButton");
            btn.Name="bText";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 52);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            return btn;
        }
        /// <summary>
        /// The name sets the placement: "pLeft" goes bottom-left and "pUp" top-right, while other
        /// names keep the style's alignment. DocScrollStart treats a Left or Top alignment as a
        /// back button, so these alignments also decide scroll direction.
        /// </summary>
        private SurfaceButton addScrollButton(Grid wGrid, string bName)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "ScrollButton");
            btn.Margin= ItemToolbox.calcMargin(-32);
            btn.Name=bName;
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 25);
            if (bName=="pLeft")
            {
                btn.HorizontalAlignment= System.Windows.HorizontalAlignment.Left;
                btn.VerticalAlignment= System.Windows.VerticalAlignment.Bottom;
            }
            else  if (bName=="pUp")
            {
                btn.HorizontalAlignment= System.Windows.HorizontalAlignment.Right;
                btn.VerticalAlignment= System.Windows.VerticalAlignment.Top;
            }
            return btn;
        }
        /// <summary>
        /// Horizontal alignment comes from AppButtonAlignment; "Left" and "Center" are recognised
        /// and any other value keeps the style's alignment.
        /// </summary>
        private SurfaceButton addLaunchButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "TileItemButton");
            btn.Name="bStart";
            btn.Loaded += ItemToolbox.Button_Loaded;
            Panel.SetZIndex(btn, 53);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            if (_config.AppButtonAlignment == "Left")
                btn.HorizontalAlignment= System.Windows.HorizontalAlignment.Left;
            else if (_config.AppButtonAlignment == "Center")
                btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            return btn;
        }
        /// <summary>
        /// ZIndex 1000 puts this button above TileView and every other child except the number and
        /// title; OpenThisItem collapses it and the close animation shows it again.
        /// </summary>
        private SurfaceButton addOpenButton(Grid wGrid,bool isDoc)
        {
            SurfaceButton btn= new SurfaceButton();
            wGrid.Children.Add(btn);
            btn.SetResourceReference(StyleProperty, "OpenButton");
            Panel.SetZIndex(btn, 1000);
            if (isDoc) btn.Margin= ItemToolbox.calcMargin(-32);
            return btn;
        }
        #endregion
        #region Add content
        /// <summary>
        /// Voeg nummer toe aan item.
        /// </summary>
        private void addNumber()
        {
            // Nummer
            Label labID=new Label();
            // The ID label sits top-left at ZIndex 1002 and is not hit-testable, so taps pass
            // through to the open button beneath.
            labID.Background= Brushes.Transparent;
            SolidColorBrush br= new SolidColorBrush((Color)ColorConverter.ConvertFromString(_config.GetNumberColor));
            labID.Foreground= br;
            labID.FontSize = _config.GetNumberSize;
            labID.FontWeight= FontWeights.Bold;
            labID.HorizontalAlignment=System.Windows.HorizontalAlignment.Left;
            labID.VerticalAlignment=System.Windows.VerticalAlignment.Top;
            labID.Margin= new Thickness(4);
            labID.Content=this.ID.ToString();
            labID.IsHitTestVisible=false;

            ItemGrid.Children.Add(labID);
            Panel.SetZIndex(labID, 1002);

            // NumberShadow serves as both blur scale and opacity: 0.5 gives BlurRadius 4 and
            // Opacity 0.5, and with depth 0 the shadow forms an even glow around the digits.
            if (_config.NumberShadow>0)
            {
                DropShadowEffect effect=new DropShadowEffect();
                effect.Color=System.Windows.Media.Color.FromArgb(255,0,0,0);
                effect.Direction=0;
                effect.ShadowDepth=0;
                effect.BlurRadius=_config.NumberShadow*8;
                effect.Opacity=_config.NumberShadow;
                labID.Effect=effect;
            }
        }
        /// <summary>
        /// Plaats een nieuwe image met achtergrondplaatje
        /// </summary>
        private Image addBackGround(Grid grid,BitmapImage biPlaatje, bool _isTotaal)
        {
            // The parameter _isTotaal shadows the field of the same name. Without total-image mode
            // the picture uses UniformToFill, filling the tile and cropping the overflow; with it
            // the default stretch of Image applies.
            Image backView=new Image();
            grid.Children.Add(backView);
            backView.Name="FullView";

            backView.Source= biPlaatje;

            backView.HorizontalAlignment=_hAlign;
            backView.VerticalAlignment=_vAlign;
            if (!_isTotaal) 
            {
                backView.Stretch=System.Windows.Media.Stretch.UniformToFill;
            }
            Panel.SetZIndex(backView, 10);

            // The small negative margin lets the picture reach slightly past the grid's edges.
            backView.Margin=new Thickness(-0.75);

            return backView;
        }
        /// <summary>
        /// Doc tiles pass isDoc so the picture spreads 32 units into their border; other tiles get
        /// the same slight overhang as the background.
        /// </summary>
        private Image addTileView(Grid grid, BitmapImage biPlaatje, HorizontalAlignment hAlign, VerticalAlignment vAlign,bool isDoc)
        {
            Image tileView=new Image();
            grid.Children.Add(tileView);
            tileView.Name="TileView";

            tileView.Source= biPlaatje;

            tileView.HorizontalAlignment=hAlign;
            tileView.VerticalAlignment=vAlign;
            Panel.SetZIndex(tileView, 999);
            if (isDoc) tileView.Margin= ItemToolbox.calcMargin(-32);
            else tileView.Margin=new Thickness(-0.75);
            return tileView;
        }
        #endregion

        #region Events

        #region Events on TileItem
        /// <summary>
        /// Scroll met wheel om item te schalen
        /// </summary>
        void TileItem_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel scaling applies only to open tiles and changes 10 % per notch, keeping the
            // aspect ratio; a step is refused when it would cross the Max or Min size, e.g.
            // 300×200 grows to 330×220 but not beyond MaxWidth.
            TileItem item=this;
            if (isItemOpen)
            {
                if (e.Delta>0)
                {
                    double ww=item.Width*1.1;
                    double hh=item.Height*1.1;
                    if (ww<=item.MaxWidth && hh<=item.MaxHeight)
                    {
                        item.Width=ww;
                        item.Height=hh;
                    }
                }
                if (e.Delta<0)
                {
                    double ww=item.Width/1.1;
                    double hh=item.Height/1.1;
                    if (ww>=item.MinWidth && hh>=item.MinHeight)
                    {
                        item.Width=ww;
                        item.Height=hh;
                    }
                }
            }
        }

        void TileItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // With DropText on, every size change moves the text so it stays just below the tile's
            // new height.
            if (_config.DropText)
            {
                setDropText();
            }
        }
        void setDropText()
        {
            // Places the text under the tile: the top margin is Height plus 8·scaleFactor, the
            // negative side margins widen it by 24·scaleFactor·RelTextMargin, and a large negative
            // bottom margin lets it extend past the grid. With scaleFactor 1, RelTextMargin 1 and
            // Height 300 the margin becomes (-24, 308, -24, -2·screenHeight). Doc tiles use Height
            // minus 24·scaleFactor instead.
            double wdth=-ItemToolbox.scaleFactor*24*_config.RelTextMargin;
            if (TextView!=null)
            {
                TextView.VerticalAlignment=VerticalAlignment.Top;
                TextView.Margin=new Thickness(wdth, Height+8*ItemToolbox.scaleFactor, wdth, -MainControl.screenHeight*2);
                if (CheckType("doc")) TextView.Margin=new Thickness(wdth, Height+-24*ItemToolbox.scaleFactor, wdth, -MainControl.screenHeight*2);
            }
            else if (TextObject!=null)
            {
                Image img;
                img=TextObject as Image;
                if (img!=null)
                {
                    img.VerticalAlignment=VerticalAlignment.Top;
                    img.Margin=new Thickness(wdth, Height+8*ItemToolbox.scaleFactor, wdth, -MainControl.screenHeight);
                }
            }
        }
        /// <summary>
        /// Substring test of ItemType inside the pattern, not a split on '|':
        /// CheckType("video|film|media") is true for "film", and also for any ItemType that is a
        /// fragment of the pattern.
        /// </summary>
        private bool CheckType(string strCheck)
        {
            return strCheck.Contains(ItemType);
        }
        #endregion
        /// <summary>
        /// Sluit item als er op het item wordt getikt? Dit wordt afgehandeld binnen de muis-scatter.
        /// </summary>
        #region Close
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Close_Click is what AddButtonHandlers attaches to the close button.
            CloseItem();
        }
        private void Close_Touch(object sender, TouchEventArgs e)
        {
            CloseItem();
            e.Handled = true;
        }
        /// <summary>
        /// The opacity animations on play and pause are cleared first so that their local values
        /// apply again; the info button is collapsed but left at opacity 1, so the next open starts
        /// in the "show text" state.
        /// </summary>
        private void HideButtons()
        {
            if (CloseButton!=null) CloseButton.Visibility=Visibility.Collapsed;
            if (InfoButton!=null)
            {
                InfoButton.Visibility=Visibility.Collapsed; InfoButton.Opacity=1;
            }
            if (InfoCloseButton!=null)
            {
                InfoCloseButton.Opacity=0;
            }
            if (ZentaTraToolbox.singleTouch)
                if (SizeButton!=null) SizeButton.Visibility=Visibility.Collapsed;
            if (PlayButton!=null)
            {
                PlayButton.BeginAnimation(OpacityProperty, null);
                PlayButton.Visibility=Visibility.Collapsed;
            }
            if (PauseButton!=null)
            {
                PauseButton.BeginAnimation(OpacityProperty, null);
                PauseButton.Visibility=Visibility.Collapsed;
            }
            if (CheckType("doc"))
            {
                if (ScrollBackButton!=null) ScrollBackButton.Visibility=Visibility.Collapsed;
                if (ScrollFwdButton!=null) ScrollFwdButton.Visibility=Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Reverses OpenThisItem. The guard makes repeated calls during a close a no-op; the tile
        /// leaves OpenItems, media and forms are reset, and a 0.5 s animation moves it to TarX/TarY
        /// at tile size. The completion handler writes the final values, releases doc or scroll
        /// content, serves a queued NextTile and returns the tile to MainScatter.
        /// </summary>
        public void CloseItem()
        {
            if (!isClosing)
            {
                MainControl.OpenItems.Remove(this);
                // In BlockScreen mode the dimmed main scatter fades back to full opacity once at
                // most one open item remains.
                if (_config.BlockScreen && ZentaTraToolbox.OpenItemCount()<=1)
                {
                    ZentaTraToolbox.FadeTo(MainControl.MainScatter, 1, 0.1);
                }
                isClosing=true;
                // In OpenFromScroll mode the tile fades out and ignores input, since on completion
                // it is collapsed and handed back through ReactivateItem.
                if (_config.OpenFromScroll)
                {
                    ZentaTraToolbox.FadeObj(this, 1, 0, 0.5);
                    IsHitTestVisible=false;
                }

                // FullView is the same element as BackView; for non-total tiles with hasFullSize
                // it gets the small TileView picture back in place of the full-size image that
                // LoadLargeVersion loaded.
                if (!IsTotaal)
                    if (ItemToolbox.hasFullSize) FullView.Source= TileView.Source;

                IsHitTestVisible=false;
                // Only the tile owning the playing media stops it: rewind to zero, drop the Source
                // and clear MediaLoaded so LoadMedia sets it again next time, show the still
                // picture and resume the background tune.
                if (ID==MainControl.oPlaying)
                {
                    AVMedia.Stop(); AVMedia.Position= new TimeSpan(0, 0, 0, 0, 0);
                    AVMedia.Source=null;
                    MediaLoaded=false;
                    AVMedia.Visibility=Visibility.Collapsed;
                    StillImage.Visibility=Visibility.Visible;
                    PauseButton.Visibility=Visibility.Collapsed;
                    MainControl.BackTune.Play();
                }
                // Any running fade on the seek bar is cleared before fading it to 0 so the two do
                // not compete.
                if (_slSeek!=null)
                {
                    _slSeek.BeginAnimation(OpacityProperty, null);
                    ZentaTraToolbox.FadeTo(_slSeek,0,0.1);
                }

                HideButtons();
                
                // The mail form is reset to its button state with the input box and its keyboard
                // hidden, and its button is made transparent until the next open.
                if (mailForm!=null)
                {
                    if (mailForm.mailBox!=null)
                    {
                        mailForm.InputBorder.Visibility=Visibility.Collapsed;
                        mailForm.textbox.Text="";
                        mailForm.button.Visibility=Visibility.Visible;
                        if (mailForm.Keyboard!=null) mailForm.Keyboard.Visibility=Visibility.Collapsed;
                    }
                    mailForm.button.Opacity=0;
                }
                // The on-screen keyboard closes with the tile whose field it types into.
                if (MainControl.VirtualKeyboard.tbInput!=null && SubItemList.ContainsKey(MainControl.VirtualKeyboard.tbInput))
                    MainControl.VirtualKeyboardItem.Visibility=Visibility.Collapsed;
                if (TextObject!=null)
                {
                    if (TextObject.Visibility==Visibility.Visible)
                    {
                        TextObject.Visibility=Visibility.Collapsed;
                    }
                }

                // The closed size is tileSize minus 8, or twice tileSize minus 8 for tiles in
                // largeTiles: tileSize 200 gives 192 or 392. OpenFromScroll shrinks the tile to 10
                // since it is collapsed at the end.
                double targetSize=MainControl.tileSize-8;
                if (MainControl.largeTiles.Contains(ID))
                {
                    targetSize=MainControl.tileSize*2-8;
                }
                if (_config.OpenFromScroll) targetSize=10;

                // Center is synced to ActualCenter so the animation starts from where the user
                // left the tile rather than from a stale Center value.
                this.Center=ActualCenter;

                Duration dr = new Duration(TimeSpan.FromSeconds(0.5));
                Point endPoint = new Point(TarX, TarY);

                PointAnimation animCenter = new PointAnimation
                {
                    FillBehavior = FillBehavior.Stop,
                    To = endPoint,
                    Duration = dr,
                };
                // A negative FixedRotation picks -90, 0 or 90, since Next(-1, 2) returns -1, 0 or
                // 1. The two while loops then shift the target by whole turns to within 180° of
                // the current Orientation, so the tile turns the short way: Orientation 350 with
                // target 0 becomes a target of 360.
                double newRot=FixedRotation;
                if (newRot<0)
                {
                    newRot=90 * MainControl.randGen.Next(-1, 2);
                }

                while(newRot-Orientation>180) newRot-=360;
                while(Orientation-newRot>180) newRot+=360;

                DoubleAnimation animRot = new DoubleAnimation
                {
                    FillBehavior = FillBehavior.Stop,  // verlaat animatie, zet nieuwe waarde
                    To = newRot,
                    Duration = dr,
                };
                DoubleAnimation animWidth = new DoubleAnimation
                {
                    FillBehavior = FillBehavior.Stop,  // verlaat animatie, zet nieuwe waarde
                    To = targetSize,
                    Duration = dr,
                };
                DoubleAnimation animHeight = new DoubleAnimation
                {
                    FillBehavior = FillBehavior.Stop,  // verlaat animatie, zet nieuwe waarde
                    To = targetSize,
                    Duration = dr,
                };

                // Scroll tiles undo their opening look: transparent ones animate the border from
                // 40 units back to 0, and TileView fades in over the background, which is hidden
                // at once.
                if (CheckType("scroll"))
                {
                    if (_config.IsTransparent(ID))
                    {
                        ThicknessAnimation animMargin = new ThicknessAnimation()
                        {
                            From = ItemToolbox.calcMargin(40), To = new Thickness(0, 0, 0, 0), FillBehavior = FillBehavior.HoldEnd, Duration = dr
                        };
                        BeginAnimation(Control.BorderThicknessProperty, animMargin);
                    }
                    DoubleAnimation animView = new DoubleAnimation()
                    {
                        From = 0, To = 1.0, FillBehavior = FillBehavior.HoldEnd, Duration = dr
                    };
                    TileView.BeginAnimation(OpacityProperty, animView);

                    BackView.Opacity=0;
                }
                // TileView starts at the item's current open size and is animated down to
                // TargetWidth/TargetHeight, so the picture shrinks together with the tile.
                TileView.Width=Width; TileView.Height=Height;
                if ((!IsTotaal || CheckType("doc")) || CheckType("scroll")) TileView.Visibility=Visibility.Visible;
                // Except for total-image, doc and scroll tiles, the background is hidden again so
                // only TileView shows on the closed tile.
                if (!_config.TotalTileImage(ID) && (!_config.GetItemTypeIsDoc(ID)) && !CheckType("scroll")) BackView.Opacity=0;

                DoubleAnimation animTileWidth = new DoubleAnimation();
                animTileWidth.FillBehavior = FillBehavior.Stop;  // verlaat animatie, zet nieuwe waarde
                animTileWidth.To = TargetWidth;
                animTileWidth.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                DoubleAnimation animTileHeight = new DoubleAnimation();
                animTileHeight.FillBehavior = FillBehavior.Stop;  // verlaat animatie, zet nieuwe waarde
                animTileHeight.To = TargetHeight;
                animTileHeight.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                // TitleVisibility "OnClosed" means the title shows on closed tiles and "OnOpened"
                // the reverse, so closing shows or hides it accordingly.
                if (lblTitle!=null)
                {
                    if (_config.TitleVisibility=="OnClosed")
                        ShowTitle();
                    if (_config.TitleVisibility=="OnOpened")
                        HideTitle();
                }

                // Web tiles fade their picture back in, since OpenThisItem faded it out.
                if (ItemType=="web")
                {
                    ZentaTraToolbox.FadeObj(TileView, 0, 1, 0.5);
                }

                // Input is blocked for the whole animation and re-enabled in its completion
                // handler.
                IsHitTestVisible=false;
                // bij completed van animatie naar normaal formaat teruggaan
                animRot.Completed += (s, ee) =>
                {
                    // All animations use FillBehavior.Stop, so the animated properties fall back
                    // when they end; the completion handler therefore writes the end values as
                    // local values. Closed tiles can no longer be moved, turned or scaled by hand.
                    IsHitTestVisible=true;
                    Orientation = newRot;
                    Center = endPoint;
                    Width = targetSize; Height = targetSize;
                    CanMove = false; CanRotate = false; CanScale = false;
                    IsHitTestVisible=true;
                    TileView.Width=TargetWidth; TileView.Height=TargetHeight;
                    // With a border and no transparency the background depends on BorderType
                    // ("foto", "color" with the toolbox border colour, or "canon"); an
                    // unrecognised type keeps the current background. Without a border the
                    // background becomes transparent.
                    if (_config.BorderThickness>0 && !_config.IsTransparent(ID))
                    {
                        if (_config.BorderType=="foto") Background=Brushes.OldLace;
                        if (_config.BorderType=="color") Background=new SolidColorBrush(){Color = (Color)ColorConverter.ConvertFromString(ZentaTraToolbox.borderColor)};
                        if (_config.BorderType=="canon") Background=new SolidColorBrush(){Color = Color.FromArgb(255, 33, 154, 187)};
                    }
                    else Background=Brushes.Transparent;
                    // Total-image tiles also copy the TileView source back into FullView once the
                    // animation ends.
                    if (IsTotaal)
                        if (ItemToolbox.hasFullSize)
                        {
                            FullView.Source= TileView.Source;
                        }
                    if (OpenButton!=null) OpenButton.Visibility = Visibility.Visible;
                    // Doc and scroll content is released only after the animation, so it stays
                    // visible while the tile shrinks.
                    if (CheckType("doc"))
                    {
                        clearDoc();
                    }
                    if (CheckType("scroll"))
                    {
                        clearScroll();
                        if (!_isTotaal) TileView.Visibility = Visibility.Visible;
                    }
                    isItemOpen=false;
                    // OpenFromScroll tiles disappear entirely and MainControl.ReactivateItem takes
                    // over their ID.
                    if (_config.OpenFromScroll)
                    {
                        Visibility=Visibility.Collapsed;
                        MainControl.ReactivateItem(ID);
                    }
                    // Single-tile mode: OpenItem queued NextTile when another tile was open; that
                    // tile is opened here once this close has finished, so two tiles never animate
                    // open at once.
                    if (_config.SingleTile)
                    {
                        if (MainControl.OpenTile==this) MainControl.OpenTile=null;
                        if (MainControl.NextTile!=null)
                            MainControl.NextTile.OpenThisItem();
                    }
                    if (_grdSeek != null)
                        _grdSeek.Visibility=Visibility.Collapsed;
                    // isClosing is cleared before MoveToBottom, and only from this point can
                    // CloseItem run again for this tile.
                    isClosing=false;
                    MoveToBottom();
                };
                // nu animatie zelf starten
                BeginAnimation(ScatterContentControlBase.OrientationProperty, null);
                BeginAnimation(ScatterViewItem.CenterProperty, animCenter);
                BeginAnimation(ScatterContentControlBase.OrientationProperty, animRot);
                BeginAnimation(FrameworkElement.WidthProperty, animWidth);
                BeginAnimation(FrameworkElement.HeightProperty, animHeight);
                TileView.BeginAnimation(FrameworkElement.WidthProperty, animTileWidth);
                TileView.BeginAnimation(FrameworkElement.HeightProperty, animTileHeight);
                // OpacityOnClose below 1 leaves closed tiles faded to that opacity; OpenThisItem
                // fades them back to 1.
                if (_config.OpacityOnClose<1.0)  ZentaTraToolbox.FadeObj(this, 1,_config.OpacityOnClose, 0.5);
            }
        }

        #endregion
        #region ItemClick
        /// <summary>
        /// Transparent tiles whose background colour starts with "#00" (zero alpha in #AARRGGBB)
        /// treat a touch outside BackView's bounds as meant for what lies beneath: the tile stops
        /// hit testing, marks the event handled and re-raises a new PreviewTouchDown at Input
        /// priority so hit testing finds the element below, then restores itself. The counter stops
        /// re-raising after 10 nested attempts. Any other touch opens a closed tile.
        /// </summary>
        private void TileItem_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            HandleInputOnOpenItem();

            if (_config.IsTransparent(ID) && _config.GetTileBackgroundColor(ID).StartsWith("#00") && !CheckType("scroll"))
            {
                TouchPoint tp=e.GetTouchPoint(BackView);
                Point p=tp.Position;
                if ((p.X < 0 || p.Y < 0 || p.X > BackView.ActualWidth || p.Y > BackView.ActualHeight))
                {
                    IsHitTestVisible=false;
                    e.Handled=true;
                    try
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, new ThreadStart(
                        delegate
                        {
                            try
                            {
                                _touchRecursieCounter++;
                                if (_touchRecursieCounter<10)
                                {
                                    TouchEventArgs re=new TouchEventArgs(e.TouchDevice, e.Timestamp);
                                    re.RoutedEvent=UIElement.PreviewTouchDownEvent;
                                    InputManager.Current.ProcessInput(re);
                                }
                                _touchRecursieCounter=0;
                                IsHitTestVisible=true;
                            }
                            catch (Exception en)
                            {
                                BugReporter.ReportBug(844, en);
                            }
                        }));
                    }
                    catch (Exception en) { BugReporter.ReportBug(844, en); }
                }
            }
            else
                if (!isItemOpen) PrepareOpenItem();
        }

        /// <summary>
        /// Mouse counterpart of the touch handler above, with the same pass-through for touches
        /// outside the picture on see-through tiles and errors reported under code 845.
        /// </summary>
        private void TileItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            HandleInputOnOpenItem();
            if (_config.IsTransparent(ID) && _config.GetTileBackgroundColor(ID).StartsWith("#00") && !CheckType("scroll"))
            {
                Point p=e.GetPosition(BackView);
                if ((p.X < 0 || p.Y < 0 || p.X > BackView.ActualWidth || p.Y > BackView.ActualHeight))
                {
                    IsHitTestVisible=false;
                    e.Handled=true;
                    try
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, new ThreadStart(
                        delegate
                        {
                            try
                            {
                                _mouseRecursieCounter++;
                                if (_mouseRecursieCounter<10)
                                {
                                    MouseButtonEventArgs re=new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton);
                                    re.RoutedEvent=UIElement.PreviewMouseDownEvent;
                                    InputManager.Current.ProcessInput(re);
                                }
                                _mouseRecursieCounter=0;
                                IsHitTestVisible=true;
                            }
                            catch (Exception en)
                            {
                                BugReporter.ReportBug(845, en);
                            }
                        }));
                    }
                    catch (Exception en) { BugReporter.ReportBug(845, en); }
                }
            }
            else
                if (!isItemOpen) PrepareOpenItem();
        }
        /// <summary>
        /// Nesting counters for the re-raised events above; each is reset to 0 after its re-raise
        /// returns.
        /// </summary>
        private int _mouseRecursieCounter=0;
        private int _touchRecursieCounter=0;
        /// <summary>
        /// Keeps an open tile alive on any touch: a faint seek bar is raised to at least 0.125
        /// opacity, the tile moves to the end of OpenItems, whose front entry OpenItem closes first
        /// when the limit is reached, and cCount is reset to openTime.
        /// </summary>
        private void HandleInputOnOpenItem()
        {
            // Als het item open staat, wordt het bovenaan gezet en wordt de open/dicht timer teruggezet.
            if (!isItemOpen) return;
            if (_slSeek != null)
                if (_slSeek.Opacity < 0.125)
                    ZentaTraToolbox.FadeObj(_slSeek, _slSeek.Opacity, 0.125, 0.25);
            MainControl.OpenItems.Remove(this); MainControl.OpenItems.Add(this);
            cCount = MainControl.openTime;
        }
        private void TileItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void TileItem_PreviewTouchUp(object sender, TouchEventArgs e)
        {
        }
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            PrepareOpenItem();
        }
        private void Open_Touch(object sender, TouchEventArgs e)
        {
            PrepareOpenItem();
        }
        /// <summary>
        /// Tiles that may open do so unless a tag is pressed; tiles that may not open but may
        /// rotate turn a quarter instead.
        /// </summary>
        public void PrepareOpenItem()
        {
            if (_config.CanOpen(ID))
            {
                if (!MainControl.tagPressed)
                {
                    if (!isItemOpen) OpenItem();
                }
            }
            else
            {
                if (_config.CanRotate(ID))
                    RotateItem();
            }
        }
        /// <summary>
        /// Applies single-tile and open-count rules before opening. In "Manual" mode a tile opens
        /// only when none is open or opening. Otherwise an open tile is closed and this one queued
        /// as NextTile, opened from that close's completion handler.
        /// </summary>
        public void OpenItem()
        {
            if (_config.SingleTile)
            {
                if (_config.SingleTileClose == "Manual")
                {

                    if (MainControl.OpenTile == null && !MainControl.ItemOpening)
                        OpenThisItem();
                }
                else
                {
                    if (MainControl.OpenTile != null && !MainControl.ItemOpening)
                    {
                        MainControl.NextTile = this;
                        MainControl.OpenTile.CloseItem();
                    }
                    else
                        if (!MainControl.ItemOpening)
                        OpenThisItem();
                }
            }
            else
                OpenThisItem();
            // With MaxOpenItems set, the oldest entry OpenItems[0] is closed when the limit is
            // reached; CloseItem removes it from the list, so with a limit of 3 and 3 open the
            // count returns to 3 after this tile is added.
            if (_config.MaxOpenItems>0)
            {
                Console.WriteLine(MainControl.OpenItems.Count);
                if (MainControl.OpenItems.Count>=_config.MaxOpenItems)
                {
                    MainControl.OpenItems[0].CloseItem();
                }
                MainControl.OpenItems.Add(this);
            }
        }
        #endregion

        /// <summary>
        /// Play is shown at opacity 1 and pause at 0, matching a paused medium; info close starts
        /// at 0 so the info button shows.
        /// </summary>
        private void ShowButtons()
        {
            if (CloseButton!=null)
                CloseButton.Visibility=Visibility.Visible;
            if (InfoButton!=null)
            {
                InfoButton.Visibility=Visibility.Visible;
            }
            if (InfoCloseButton!=null)
            {
                InfoCloseButton.Visibility=Visibility.Visible;
                InfoCloseButton.Opacity=0;
            }
            if (ZentaTraToolbox.singleTouch)
                if (SizeButton!=null) SizeButton.Visibility=Visibility.Visible;
            if (PauseButton!=null)
            {
                PauseButton.Visibility=Visibility.Visible;
                PauseButton.Opacity=0;
            }
            if (PlayButton != null)
            {
                PlayButton.Visibility = Visibility.Visible;
                PlayButton.Opacity=1;
            }
            if (_launchButton!=null)
            {
                _launchButton.Visibility = Visibility.Visible;
                _launchButton.Opacity=1;
            }
            if (CheckType("doc"))
            {
                if (ScrollBackButton!=null) ScrollBackButton.Visibility=Visibility.Visible;
                if (ScrollFwdButton!=null) ScrollFwdButton.Visibility=Visibility.Visible;
            }
        }
        /// <summary>
        /// Opens the tile: guards against double opens and concurrent single-tile opens, records
        /// MainControl state, raises it in z-order and into TopScatter, then animates centre, angle
        /// and size over 0.5 s to CalculateTargetData's values. Heavy content (pages, scroll image,
        /// media) is loaded only in the completion handler, once the tile has reached its open
        /// size.
        /// </summary>
        public void OpenThisItem()
        {
            if (isItemOpen) return;
            // In single-tile mode ItemOpening blocks a second open until the first has finished
            // animating; without single-tile mode tiles open freely.
            if (!MainControl.ItemOpening || !_config.SingleTile)
            {
                if (_config.BlockScreen)
                {
                    ZentaTraToolbox.FadeTo(MainControl.MainScatter, MainControl.config.BlockScreenOpacity, 0.1);
                }
                // isClosing stays set while the setup below runs, so CloseItem and the media fades
                // ignore this tile until the method returns.
                isClosing=true;
                if (_config.SingleTile) MainControl.ItemOpening=true;
                MainControl.OpenTile=this;
                MainControl.NextTile=null;
                // The tile is placed above the last recorded ZIndex; in IsFlip mode it goes above
                // the highest item in its parent ScatterView, unless NoFlip exempts it.
                ZIndex=MainControl.lastZIndex+11;
                ScatterView ring=(ScatterView)Parent;
                if (_config.IsFlip && !NoFlip) ZIndex=ZentaTraToolbox.GetHighestZIndex(ring)+1;
                
                // LoadLargeVersion receives ID-1 and only loads when that is below
                // MainControl.tileNum.
                if (ItemToolbox.hasFullSize)
                    LoadLargeVersion(ID-1);

                // List and form fields are emptied on every open; quiz answers are shuffled when
                // QuizReset is "OpenItem".
                if (CheckType("lijst|list|form"))
                {
                    clearFields();
                }

                if (ItemType=="quiz")
                    if (_config.QuizReset=="OpenItem")
                    {
                        ShuffleAnswers();
                    }

                if (_config.OpenFromScroll)
                    ZentaTraToolbox.FadeObj(this, 0, 1, 0.25);
                // cCount is reset to openTime here and by any later interaction.
                isItemOpen=true;
                cCount=MainControl.openTime;
                OpenButton.Visibility=Visibility.Collapsed;
                var targetData=CalculateTargetData();
                double tgtX=targetData.X;
                double tgtY=targetData.Y;
                double newAngle=targetData.Angle;
                double tgtWidth=targetData.Width;
                double tgtHeight=targetData.Height;
                CurOrientation=Orientation;

                // The start point is synced to where the tile actually is, except in
                // OpenFromScroll mode.
                if (!_config.OpenFromScroll) Center=ActualCenter;
                // The tile moves to TopScatter before animating so it grows above every tile left
                // in MainScatter.
                MoveToTop();
                ShowButtons();
                if (_grdSeek != null)
                    _grdSeek.Visibility = Visibility.Visible;
                
                Duration dr=new Duration(TimeSpan.FromSeconds(0.5));
                PointAnimation animCenter=new PointAnimation();
                Point endPoint = new Point(tgtX, tgtY);
                animCenter.FillBehavior=FillBehavior.Stop; animCenter.To=endPoint; animCenter.Duration=dr;
                DoubleAnimation animRot=new DoubleAnimation();
                animRot.FillBehavior=FillBehavior.Stop; animRot.To=newAngle;
                animRot.Duration=dr;
                DoubleAnimation animWidth=new DoubleAnimation();
                animWidth.FillBehavior=FillBehavior.Stop; animWidth.To=tgtWidth;
                animWidth.Duration=dr;
                DoubleAnimation animHeight=new DoubleAnimation();
                animHeight.FillBehavior=FillBehavior.Stop; animHeight.To=tgtHeight;
                animHeight.Duration=dr;

                // Scroll tiles get a faint dark border that grows from 0 to the 40-unit margin as
                // the tile opens.
                if (CheckType("scroll"))
                {
                    BorderBrush=new SolidColorBrush(Color.FromArgb(32,0,0,0));
                    ThicknessAnimation animMargin=new ThicknessAnimation()
                    {
                        From=new Thickness(0,0,0,0),
                        To=ItemToolbox.calcMargin(40),
                        FillBehavior = FillBehavior.Stop,
                        Duration = dr
                    };
                    BeginAnimation(Control.BorderThicknessProperty, animMargin);
                    DoubleAnimation animView=new DoubleAnimation()
                    {
                        From=1.0, To=0,
                        FillBehavior = FillBehavior.Stop,
                        Duration = new Duration(TimeSpan.FromSeconds(0.75))
                    };
                }

                // Title visibility flips the opposite way to CloseItem: "OnClosed" titles hide and
                // "OnOpened" titles show.
                if (_tbTitle != null)
                {
                    if (_config.TitleVisibility=="OnClosed")
                        HideTitle();
                    if (_config.TitleVisibility=="OnOpened")
                        ShowTitle();
                }
                // Web tiles fade out their picture while opening.
                if (CheckType("web"))
                {
                    ZentaTraToolbox.FadeObj(TileView, 1, 0, 0.5);
                }
                // Transparent tiles take the configured background colour, scroll tiles fully
                // transparent black, and the rest black at alpha 32; the brush is applied only
                // outside total-image mode.
                SolidColorBrush sc=new SolidColorBrush();
                if (_config.IsTransparent(ID)) sc.Color = (Color)ColorConverter.ConvertFromString(_config.GetTileBackgroundColor(ID));
                else
                    if (CheckType("scroll")) sc.Color = Color.FromArgb(0,0,0,0);
                else sc.Color = Color.FromArgb(32,0,0,0);
                if (!_config.TotalTileImage(ID)) Background=sc;
               
                IsHitTestVisible=false;
                // End values are written here because the animations use FillBehavior.Stop. List
                // and form tiles may be moved and turned but not scaled, matching CanScale false
                // from InitListItem.
                animRot.Completed += (s, ee) =>
                {
                    IsHitTestVisible=true;
                    Orientation=newAngle;
                    Center=endPoint;
                    Width=tgtWidth; Height=tgtHeight;
                    CanMove=true; CanRotate=true;
                    if (!CheckType("lijst|list|form"))
                    {
                        CanScale=true;
                    }
                    // lastZIndex tracks the highest ZIndex handed out; this tile then moves 10
                    // above its own value.
                    if (ZIndex>MainControl.lastZIndex) MainControl.lastZIndex=ZIndex;
                    ZIndex+=10;
                    ShowButtons();
                    // The type decides what loads once the tile is open: doc tiles their pages,
                    // scroll tiles their image, and other types hide TileView and show the full
                    // background.
                    if (CheckType("doc"))
                    {
                        if (ScrollBackButton!=null) ScrollBackButton.Visibility=Visibility.Visible;
                        if (ScrollFwdButton!=null) ScrollFwdButton.Visibility=Visibility.Visible;
                        loadDoc();
                    }
                    else
                        if (CheckType("scroll"))
                    {
                        if (ScrollBackButton!=null) ScrollBackButton.Visibility=Visibility.Visible;
                        if (ScrollFwdButton!=null) ScrollFwdButton.Visibility=Visibility.Visible;
                        loadScroll();
                    }
                    else
                        if (CheckType("input"))
                    {
                        TileView.Visibility=Visibility.Collapsed;
                        BackView.Opacity=1;
                    }
                    else
                    {
                        TileView.Visibility=Visibility.Collapsed;
                        BackView.Opacity=1;
                    }
                    // The mail form button shows only while the tile is open; CloseItem makes it
                    // transparent again.
                    if (mailForm!=null)
                    {
                        mailForm.button.Opacity=1;
                    }
                    // Clearing ItemOpening here lets the next single-tile open proceed.
                    if (_config.SingleTile)
                        MainControl.ItemOpening=false;
                    if (_config.ShowTileInfo(ID)) showInfo();
                    // Video tiles set the media source, then Play and Pause with the element
                    // collapsed, so the medium is loaded but paused; the seek bar appears at a
                    // faint opacity with the input slider synced to the drawn one, skipping a NaN
                    // value.
                    if (CheckType("video|film|media"))
                    {
                        LoadMedia();
                        AVMedia.Visibility=Visibility.Collapsed;
                        AVMedia.Play();
                        AVMedia.Pause();

                        if (_grdSeek != null)
                        {
                            _grdSeek.Visibility = Visibility.Visible;
                            _slSeek.Visibility=Visibility.Visible;
                            if (!double.IsNaN(_slSeek.Value)) _sslSeek.Value=_slSeek.Value;
                            ZentaTraToolbox.FadeTo(_slSeek, 0.05, 0.1);
                        }
                        // With AutoOpenTime set, playback starts straight away and the auto-open
                        // counter restarts from 0.
                        if (_config.AutoOpenTime>0)
                        {
                            MainControl.AutoOpenCounter=0;
                            PlayMedia(null);
                        }
                    }
                };
                BeginAnimation(ScatterViewItem.CenterProperty, animCenter);
                BeginAnimation(ScatterContentControlBase.OrientationProperty, animRot);
                BeginAnimation(FrameworkElement.WidthProperty, animWidth);
                BeginAnimation(FrameworkElement.HeightProperty, animHeight);
                // A tile left faded by OpacityOnClose is brought back to full opacity while it
                // opens.
                if (Opacity<1) ZentaTraToolbox.FadeObj(this, Opacity,1, 0.5);
                isClosing=false;
            }
        }

        #region Rotation stuff
        /// <summary>
        /// Turns the tile to the next multiple of 90 by truncation: Orientation 135 gives (int)1.5
        /// = 1, so the target is 180; 180 goes to 270; -45 gives (int)-0.5 = 0, so the target is
        /// 90. The tile is raised during the turn and returned to MainScatter afterwards.
        /// </summary>
        public void RotateItem()
        {
            if (!isRotating)
            {
                isRotating=true;
                MoveToTop();
                double newAngle = 90 * (int)(Orientation / 90) + 90;
                DoubleAnimation animRot = new DoubleAnimation
                {
                    From = Orientation,
                    To = newAngle,
                    Duration = TimeSpan.FromSeconds(0.5),
                    FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop,  // verlaat animatie, zet nieuwe waarde
                };
                animRot.Completed += (a, b) =>
                {
                    MoveToBottom();
                    Orientation = newAngle;
                    isRotating=false;
                };
                BeginAnimation(ScatterContentControlBase.OrientationProperty, animRot);
            }
        }
        #endregion
        #region Foto load / clear
        /// <summary>
        /// Als foto's op meerdere bladzijden voorkomen, laad dan de volledige versie
        /// </summary>
        private void LoadLargeVersion(int ii)
        {
            // Loads the copy with the same name from a "fullSize" folder beside ImagePath into
            // FullView; when that file is absent ItemToolbox.CheckImageFilePath supplies the path
            // used instead.
            if (ii < MainControl.tileNum)
            {
                string f = Path.GetFileName(ImagePath);
                String pf = Path.GetDirectoryName(ImagePath);
                pf = Path.Combine(pf, "fullSize");
                f = Path.Combine(pf, f);
                if (!File.Exists(f))
                    f = ItemToolbox.CheckImageFilePath(f);
                BitmapLoader.Load(FullView, new Uri(f, UriKind.Absolute), null);
            }
        }
        #endregion

        /// <summary>
        /// Input tiles are scaled so the picture covers the area of 320×240 times scaleFactor: a
        /// 640×480 picture at scaleFactor 1 gives f 0.5, an item width of 320 and a field canvas of
        /// 272×176 after the Viewbox margins.
        /// </summary>
        private void InitInputItem()
        {
            base.CanScale=false; 
            double w=_biPlaatje.PixelWidth;
            double h=_biPlaatje.PixelHeight;
            double f=ItemToolbox.scaleFactor*Math.Sqrt((320*240)/(w*h));
            _itemWidth=w*f;

            vbText= new Viewbox(){Margin=new Thickness(24,40,24,24)};
            ItemGrid.Children.Add(vbText);
            Panel.SetZIndex(vbText, 11);
            cvText= new Canvas(){
                Width=w*f-24*2,Height=h*f-40-24};
            vbText.Child=cvText;

            // Fields are built before the buttons and TileView so the close, size and open buttons
            // are added above them in the grid.
            AddSubItems();
            CloseButton = addCloseButton(ItemGrid,false);
            SizeButton = addSizeButton(ItemGrid,false);
            TileView = addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,false);
            OpenButton=addOpenButton(ItemGrid,false);
        }
        private void AddSubItems()
        {
            // Items come from the configured input template for this item name. Title and Caption
            // entries become caption boxes and Line and Block entries editable fields; other types
            // are skipped. A field that is the first item gets 16 units of extra top space, and
            // with no items one empty multi-line field is added.
            string s=_config.GetInputTemplate(ID);
            List<ConfigReader.SubItem> il=_config.GetInputItems(_name,s);
            if (il!=null && il.Count>0)
            {
                foreach (ConfigReader.SubItem item in il)
                {
                    if (item.Type=="Title" || item.Type=="Caption") AddCaption(item);
                    if (item.Type=="Line" || item.Type=="Block")
                    {
                        if (item==il[0]) yMarg+=16;
                        AddTextBox(item);
                    }
                    // With ShowInputTitle the Title entry's text is stored as this item's title;
                    // the constructor reads it back after Init and adds it with AddTitle.
                    if (_config.ShowInputTitle) if (item.Type=="Title") _config.SetTitle(ID, item.Content);
                }
            }
            else
            {
                yMarg+=16;
                AddTextBox(new ConfigReader.SubItem(){});
            }
        }

        private void AddCaption(ConfigReader.SubItem item)
        {
            // Captions are plain TextBoxes in white on transparent; titles are 1.2 times the
            // caption size and bold. Each caption advances yMarg by 32 whatever its wrapped
            // height.
            TextBox n= new TextBox(){
                Width=cvText.Width-2*16,
                FontSize = ItemToolbox.scaleFactor*_config.InputCaptionFontSize, 
                TextWrapping= TextWrapping.Wrap, AcceptsReturn=false, AcceptsTab=false, 
                Foreground=Brushes.White,
                Background=Brushes.Transparent,
                BorderBrush=Brushes.Transparent,
                VerticalAlignment=VerticalAlignment.Top, 
                Margin=new Thickness(16,yMarg,16,16)
            };
            if (item.Type=="Title")
            {
                n.FontSize = ItemToolbox.scaleFactor*_config.InputCaptionFontSize*1.2;
                n.FontWeight=FontWeights.Bold;
            }
            n.Text=item.Content;
            cvText.Children.Add(n);

            yMarg+=32;

            // Captions are registered like fields, so their edits are written back through
            // NBox_LostFocus too.
            SubItemList.Add(n,item);
            n.TextChanged+=NBox_TextChanged;
            n.LostFocus+=NBox_LostFocus;
            n.GotFocus+=NBox_GotFocus;
        }
        private void AddTextBox(ConfigReader.SubItem item)
        {
            // A "Line" item is a single-line box; any other type, including the empty default
            // item, becomes a multi-line box filling the remaining canvas height: canvas height
            // 176 with yMarg 48 gives 112.
            SurfaceTextBox n= new SurfaceTextBox(){Width=cvText.Width-2*16,
                FontSize=ItemToolbox.scaleFactor*_config.InputFontSize, 
                TextWrapping= TextWrapping.Wrap, AcceptsReturn=false, AcceptsTab=false,
                Foreground=Brushes.Black,
                VerticalAlignment=VerticalAlignment.Top, 
                Margin=new Thickness(16,yMarg,16,16)
            };
            if (item.Type!="Line")
            {
                n.Height=cvText.Height-16-yMarg;
                n.AcceptsReturn=true;
                n.AcceptsTab=true;
                n.HorizontalScrollBarVisibility= ScrollBarVisibility.Visible;
            }
            // Configured width and height are capped to the canvas; a configured height advances
            // yMarg by that height plus 8, otherwise the next item moves 40 units down.
            if (item.Width>0)
                n.Width=Math.Min(item.Width, cvText.Width-2*16);
            if (item.Height>0)
            {
                n.Height=Math.Min(item.Height, cvText.Height-16-yMarg);
                yMarg+=((int)n.Height)+8;
            }
            else yMarg+=40;

            n.Text=item.Content;
            cvText.Children.Add(n);

            SubItemList.Add(n,item);
            n.TextChanged+=NBox_TextChanged;
            n.LostFocus+=NBox_LostFocus;
            n.GotFocus+=NBox_GotFocus;
        }

        private void NBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only SurfaceTextBox fields are routed to the on-screen keyboard, which then shows.
            // Captions are plain TextBoxes.
            SurfaceTextBox n = sender as SurfaceTextBox;
            if (n != null)
            {
                // The keyboard's target box is set before it is shown, so its keys type into this
                // field.
                MainControl.VirtualKeyboard.tbInput=n;
                MainControl.VirtualKeyboardItem.Opacity=1;
                MainControl.VirtualKeyboardItem.Visibility=Visibility.Visible;
            }
        }
        private void NBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the field that the keyboard types into hides the keyboard.
            if (sender==MainControl.VirtualKeyboard.tbInput)
                MainControl.VirtualKeyboardItem.Visibility=Visibility.Collapsed;
            // Edits are written to the item's XML element only when TextChanged flagged a change,
            // and the flag is then cleared, so leaving an unchanged field writes nothing.
            TextBox n = sender as TextBox;
            if (n != null)
            {
                if (SubItemList.Keys.Contains(n))
                {
                    ConfigReader.SubItem item= SubItemList[n];
                    if (item!=null)
                    {
                        XmlElement x=item.XElement;
                        item.Content=n.Text;
                        if (item.TextChanged)
                        {
                            _config.WriteInput(x, item.Content);
                            item.TextChanged=false;
                            // With ShowInputTitle, a committed Title edit also updates the visible
                            // title box.
                            if (_config.ShowInputTitle) if (item.Type=="Title")
                            {
                                _tbTitle.Text=item.Content;
                            }
                        }
                    }
                }
            }
        }
        private void NBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Marks the item as changed so the next LostFocus writes it; with ShowInputTitle,
            // typing into the Title field updates the visible title live.
            TextBox n = sender as TextBox;
            if (n != null)
            {
                if (SubItemList.Keys.Contains(n))
                {
                    ConfigReader.SubItem item= SubItemList[n];
                    if (item!=null)
                    {
                        item.TextChanged=true;
                        if (_config.ShowInputTitle) if (item.Type=="Title")
                        {
                            _tbTitle.Text=n.Text;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plain result holder for CalculateTargetData: open centre, angle and size.
        /// </summary>
        class TargetData
        {
            public double X, Y, Angle, Width, Height;

            public TargetData()
            {

            }
        }

        private TargetData CalculateTargetData()
        {
            // The default centre blends the home point and the screen centre 3:1 ((6·TarX +
            // screenWidth)/8 equals 0.75·TarX + 0.25·screenWidth/2): TarX 100 on a 1920-wide
            // screen gives 315. Later option branches may replace it.
            var targetData=new TargetData();
            // Centering tile
            // centers of screen and tile, relative to (0,0)
            targetData.X=(TarX* 6 + MainControl.screenWidth)/8;	// Screen and tile center are combined in a ratio 6:2
            targetData.Y=(TarY* 6 + MainControl.screenHeight)/8;

            // Rotation of tile to open to
            // lastOri is the rotation that the previous tile had when centering, this is to avoid similar rotations on consecutive openings
            if (_config.AlignTileOpenRotation(ID))
            {
                // AlignTileOpenRotation keeps the current angle within ±15°. Otherwise a fixed
                // open rotation gets ±15° of jitter, and without one the angle follows the
                // previous opening: MainControl.lastOri plus 60..119 minus 90, i.e. about ±30°
                // from it.
                targetData.Angle=ActualOrientation+MainControl.randGen.Next(-15,15); // dan een stuk minder
            }
            else
            {
                if (_config.FixedTileOpenRotation(ID)<0)
                {
                    // lastOri at or below -1000, or exactly 0, counts as no previous opening: a
                    // random angle of -45..44 in the vertical layout or -180..179 otherwise.
                    if (MainControl.lastOri<=-1000 || MainControl.lastOri==0) // eerste tegel, of na kraken
                    {
                        if (_config.IsVertical) targetData.Angle=MainControl.randGen.Next(-45,45);
                        else targetData.Angle=MainControl.randGen.Next(-180,180);
                    }
                    else
                        targetData.Angle=MainControl.lastOri+MainControl.randGen.Next(60,120)-90;
                }
                else
                    targetData.Angle=_config.FixedTileOpenRotation(ID)+MainControl.randGen.Next(-15,15);
            }

            // Orientation itself is reduced modulo 360 (C# % keeps the sign), then the target is
            // shifted by whole turns to within 180° of it: Orientation 370 becomes 10, and a
            // target of 200 becomes -160.
            if (Math.Abs(targetData.Angle-Orientation)>180) targetData.Angle-=360;
            Orientation%=360;
            if (targetData.Angle-Orientation>180) targetData.Angle-=360;
            if (targetData.Angle-Orientation<-180) targetData.Angle+=360;
                
            // Scaling tile
            targetData.Width=TargetWidth;
            targetData.Height=TargetHeight;
            if (ItemType=="web")
            {
                targetData.Width*=1.5; targetData.Height*=1.5;
            }
            string openOptions=_config.GetOpenOptions(ID);
            // Centre and Presentation modes open in the screen centre nearly upright, scaled 2 or
            // 3 times, or RelOpenSize percent when set, and are shrunk to fit 90 % of the screen.
            // A 400×300 target at RelOpenSize 400 on 1920×1080 gives 1600×1200; f = min(1.2,
            // 0.9)·0.9 = 0.81 yields 1296×972.
            if (_config.OpenToCenter || (openOptions=="Center") || (openOptions=="Presentation"))
            {
                targetData.X=MainControl.screenCenter.X;
                targetData.Y=MainControl.screenCenter.Y;
                targetData.Angle=MainControl.randGen.Next(-5,5);
                double zf=2;
                if (openOptions=="Presentation") zf=3;
                if (_config.RelOpenSize>0) zf=_config.RelOpenSize/100.0;
                targetData.Width*=zf; targetData.Height*=zf;
                if (targetData.Width>MainControl.screenWidth*0.9 || targetData.Height>MainControl.screenHeight*0.9)
                {
                    var f=Math.Min(MainControl.screenWidth/targetData.Width, MainControl.screenHeight/targetData.Height)*0.9;
                    targetData.Width*=f;targetData.Height*=f;
                }
                Image img;
                img=TileView;
                // These branches already hide TileView and show the full background here, before
                // the open animation starts.
                img.Visibility=Visibility.Collapsed;
                BackView.Opacity=1;
            }
            // Medium, Large and ExtraLarge scale 1.25, 1.75 and 2.25; TwoThird fits 60 % of the
            // screen: 400×300 on 1920×1080 first gets zf 2.88, whose height 864 exceeds 648, so zf
            // becomes 2.16 and the size 864×648, centred horizontally and at 32.5 % height when
            // the tile has text.
            if (openOptions=="Medium" || openOptions=="Large" || openOptions=="ExtraLarge" || openOptions=="TwoThird")
            {
                double zf=2.25;
                if (openOptions=="Large") zf=1.75;
                if (openOptions=="Medium") zf=1.25;
                if (openOptions=="TwoThird") 
                {
                    zf=MainControl.screenWidth*0.6  /targetData.Width;
                    if (targetData.Height*zf>MainControl.screenHeight*0.6) zf=MainControl.screenHeight*0.6  /targetData.Height;
                }
                 targetData.Width*=zf; targetData.Height*=zf;
                if (targetData.Width>MainControl.screenWidth*0.9 || targetData.Height>MainControl.screenHeight*0.9)
                {
                    var f=Math.Min(MainControl.screenWidth/targetData.Width, MainControl.screenHeight/targetData.Height)*0.9;
                    targetData.Width*=f;targetData.Height*=f;
                }
                if (openOptions=="TwoThird")
                {
                    targetData.X=MainControl.screenWidth * 0.5;
                    if (_config.GetHasText(ID)) targetData.Y=MainControl.screenHeight * 0.325;
                    else targetData.Y=MainControl.screenHeight * 0.5;
                    targetData.Angle=MainControl.randGen.Next(-5,5);
                }
                Image img;
                img=TileView;
                img.Visibility=Visibility.Collapsed;
                if (BackView!=null) BackView.Opacity=1;
            }
            // Half opens in the centre of the screen half the tile is on; Crossed modes open in
            // the opposite half, with CrossedTop and CrossedBottom moving to the upper or lower
            // quarter. Both enlarge 1.5 times and clamp to 90 % of the screen.
            if (openOptions=="Half" || openOptions.Contains("Crossed"))
            {
                if (openOptions=="Half")
                {
                    if (this.Center.X<MainControl.screenCenter.X) targetData.X=MainControl.screenCenter.X/2;
                    else targetData.X=MainControl.screenCenter.X*3/2;
                    targetData.Y=MainControl.screenCenter.Y;
                }
                else
                {
                    if (this.Center.X<MainControl.screenCenter.X) targetData.X=MainControl.screenCenter.X*3/2;
                    else targetData.X=MainControl.screenCenter.X/2;
                    if (openOptions=="CrossedTop") targetData.Y=MainControl.screenCenter.Y/2;
                    else
                        if (openOptions=="CrossedBottom") targetData.Y=MainControl.screenCenter.Y*3/2;
                    else targetData.Y=MainControl.screenCenter.Y;
                }
                targetData.Angle=MainControl.randGen.Next(-5,5);
                targetData.Width*=1.5;targetData.Height*=1.5;
                if (targetData.Width>MainControl.screenWidth*0.9 || targetData.Height>MainControl.screenHeight*0.9)
                {
                    var f=Math.Min(MainControl.screenWidth/targetData.Width, MainControl.screenHeight/targetData.Height)*0.9;
                    targetData.Width*=f;targetData.Height*=f;
                }
                Image img;
                img=TileView;
                img.Visibility=Visibility.Collapsed;
                if (BackView!=null) BackView.Opacity=1;
            }
            // OpenFromScroll overrides the position with a random point in the middle half of the
            // screen in both directions.
            if (_config.OpenFromScroll)
            {
                targetData.X=MainControl.randGen.Next((int)(MainControl.screenWidth*0.25),(int)(MainControl.screenWidth*0.75));
                targetData.Y=MainControl.randGen.Next((int)(MainControl.screenHeight*0.25),(int)(MainControl.screenHeight*0.75));
            }
            return targetData;
        }
        #endregion
        private void InitAVItem()
        {
            // Text comes first so the info buttons exist when the margins below are applied.
            AddText();

            // The MediaElement is driven by hand and starts silent; PlayMedia sets the configured
            // volume.
            AVMedia= new MediaElement();
            ItemGrid.Children.Add(AVMedia);
            AVMedia.Name="MV" + _txtID;
            AVMedia.LoadedBehavior=MediaState.Manual;
            AVMedia.Volume=0;
            AVMedia.Stretch=System.Windows.Media.Stretch.Fill;
            Panel.SetZIndex(AVMedia, 20);
            AVMedia.Margin=new Thickness(-0.75);

            // The still picture sits above the video (ZIndex 21 over 20) but starts transparent;
            // PlayMedia hides it and CloseItem shows it again.
            StillImage=new Image();
            ItemGrid.Children.Add(StillImage);
            StillImage.Name="BG" + _txtID;
            StillImage.Source= _biPlaatje;
            if (!_config.TotalTileImage(ID))
                StillImage.Stretch=System.Windows.Media.Stretch.Fill;

            StillImage.Margin=new Thickness(-0.75);
            Panel.SetZIndex(StillImage, 21);

            StillImage.Opacity=0;

            CloseButton = addCloseButton(ItemGrid,false);
            SizeButton = addSizeButton(ItemGrid,false);
            PlayButton=addPlayButton(ItemGrid,false);
            PauseButton=addPauseButton(ItemGrid,false);
            if (_config.App(ID) != "")
            {
                var cfPath = Path.GetDirectoryName(Application.Current.Properties["ConfigFilePath"].ToString());

                var path = Path.Combine(cfPath, _appPath);

                if (File.Exists(path)) _launchButton = addLaunchButton(ItemGrid,false);
            }
            // With text, play/pause move left and the info buttons right by 0.75 of a button size
            // so they sit side by side; InfoButton exists here because AddText creates it whenever
            // the tile has text.
            if (_config.GetHasText(ID))
            {
                double mm=_config.TileButtonSize*0.75;
                PlayButton.Margin=new Thickness(-mm,8,mm,8);
                PauseButton.Margin=new Thickness(-mm,8,mm,8);
                InfoButton.Margin=new Thickness(mm,8,-mm,8);
                InfoCloseButton.Margin=new Thickness(mm,8,-mm,8);
            }
            TileView= addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,false);
            OpenButton=addOpenButton(ItemGrid,false);
            // A seek bar is added only when the config enables it and MediaPath has a video
            // extension.
            if (_config.VideoSliderVisible)
            {
                if (HasVideo())
                    AddSlider();
            }
        }
        public bool HasVideo()
        {
            // Decided from MediaPath's extension alone, by a substring test against
            // ".mp4,.wmv,.avi".
            string ext=System.IO.Path.GetExtension(MediaPath).ToLower();
            string exts=".mp4,.wmv,.avi";
            if (exts.Contains(ext)) return true;
            return false;
        }
        public bool HasMedia
        {
            get
            {
                // Unlike HasVideo, the file must exist, and audio extensions count as well.
                if (MediaPath==null) return false;
                if (!File.Exists(MediaPath)) return false;
                string ext=System.IO.Path.GetExtension(MediaPath).ToLower();
                string exts=".mp4,.wmv,.avi,.wav,.mp3,.m4a";
                if (exts.Contains(ext)) return true;
                return false;
            }
        }
        private void AddSlider()
        {
            // Two-layer seek bar: the drawn slider shows position, and the input slider on top at
            // opacity 0.01 (range 0-100, no step jumps) takes the touch, copying each value change
            // into the drawn slider. The bottom margin of ButtonMargin + TileButtonSize + 8 keeps
            // the bar above the media buttons.
            _slSeek=new Obraro.Slider()
            {
                BarColor=Color.FromArgb(128+16,255,255,255),
                BarBorderColor=Color.FromArgb(128+16,255,255,255),
                BarHeight=8,
                ButtonColor=Color.FromArgb(255,255,255,255),
                ButtonBorderColor=System.Windows.Media.Colors.Transparent,
                ButtonSize=24,
                HorizontalAlignment=System.Windows.HorizontalAlignment.Center,
                VerticalAlignment=System.Windows.VerticalAlignment.Bottom,
                Margin=new Thickness(16,0,16,_config.ButtonMargin+_config.TileButtonSize+8),
                Opacity=0,
                Visibility=Visibility.Collapsed
            };

            _sslSeek= new SurfaceSlider()
            {
                Width=200,
                Height=40,
                Minimum=0,
                Maximum=100,
                Opacity=0.01,
                HorizontalAlignment=System.Windows.HorizontalAlignment.Center,
                VerticalAlignment=System.Windows.VerticalAlignment.Bottom,
                SmallChange=0,
                LargeChange=0
            };
            _sslSeek.ValueChanged+= (a,b) =>
            {
                _slSeek.Value=_sslSeek.Value;
            };

            _grdSeek=new Grid();
            _grdSeek.Children.Add(_slSeek);
            _grdSeek.Children.Add(_sslSeek);
            ItemGrid.Children.Add(_grdSeek);
        
            Panel.SetZIndex(_grdSeek, 1001);
            // Play and pause are raised above the seek grid (1001) so they stay tappable where
            // they overlap it.
            Panel.SetZIndex(PauseButton, 1002);
            Panel.SetZIndex(PlayButton, 1003);

            _sslSeek.PreviewTouchDown +=_sslSeek_PreviewTouchDown;
            _sslSeek.PreviewTouchUp +=_sslSeek_PreviewTouchUp;
            _sslSeek.PreviewMouseDown +=_sslSeek_PreviewMouseDown;
            _sslSeek.PreviewMouseUp += _sslSeek_PreviewMouseUp;
            // The slider is resized after any size change, after a touch lifts from the tile and
            // after a manipulation ends.
            SizeChanged += VideoItem_SizeChanged;
            PreviewTouchUp += TileItem_PreviewTouchUp1;
            ManipulationCompleted += TileItem_ManipulationCompleted;
            _grdSeek.Visibility=Visibility.Collapsed;
        }

        private void TileItem_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            ResizeSlider();
        }

        private void TileItem_PreviewTouchUp1(object sender, TouchEventArgs e)
        {
            ResizeSlider();
        }

        private void VideoItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeSlider();
        }

        private void ResizeSlider()
        {
            // Sizes grow with the square root of the tile's scale: at twice TargetWidth the factor
            // is 1.414, giving a 34-unit knob, an 11.3-unit bar and a 47.6-unit touch strip, with
            // both sliders spanning ActualWidth minus 64·factor.
            double factor=Math.Sqrt(ActualWidth/TargetWidth);
            _slSeek.ButtonSize=24 * factor;
            _slSeek.BarHeight=8 * factor;
            _sslSeek.Height=40 * Math.Sqrt(factor);
            _slSeek.Value=Math.Min(_sslSeek.Value,_slSeek.MaxValue);

            _slSeek.Width=_sslSeek.Width=ActualWidth - 64 * factor;
            UpdateSlider();
        }
       
        public void UpdateSlider()
        {
            // Skipped while the user drags the seek bar; otherwise the playback fraction is mapped
            // onto the drawn slider's range: 30 s of 120 s with MaxValue 100 gives 25, written to
            // both sliders.
            if (!MainControl.SliderActive)
            {
                Duration d = AVMedia.NaturalDuration;
                if (AVMedia.NaturalDuration.HasTimeSpan)
                {
                    var len = AVMedia.NaturalDuration.TimeSpan.TotalSeconds;
                    var pos = AVMedia.Position.TotalSeconds;
                    _sslSeek.Value=_slSeek.Value=_slSeek.MaxValue*pos/len;
                }
            }
        }

        private void _sslSeek_ValueChanged(object sender, EventArgs e)
        {
            // Attached only while the user drags. Seeks to whole seconds of value/Maximum times
            // the duration, then Play, a 1 ms sleep and Pause to show the new frame; playback
            // resumes when the pause button is the visible one, meaning the medium was playing.
            if (AVMedia.NaturalDuration.HasTimeSpan)
            {
                AVMedia.Visibility = Visibility.Visible;
                AVMedia.Stop();
                TimeSpan dur = AVMedia.NaturalDuration.TimeSpan;
                double d = dur.TotalSeconds * _sslSeek.Value / _sslSeek.Maximum;
                AVMedia.Position = new TimeSpan(0, 0, (int)d);
                AVMedia.Play(); 
                Thread.Sleep(1); 
                AVMedia.Pause();
                if (PauseButton.Opacity>0.5) AVMedia.Play();
            }
        }

        private void _sslSeek_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // The touch is left unhandled so the SurfaceSlider still receives it and can be
            // dragged.
            ActivateSlider();
            e.Handled=false;
        }

        private void _sslSeek_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            DeactivateSlider();
        }
        private void _sslSeek_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ActivateSlider();
            e.Handled=false;
        }

        private void _sslSeek_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            DeactivateSlider();
        }
        /// <summary>
        /// Only open tiles accept seeking: the seek handler is attached, the media timer stops so
        /// position updates do not fight the drag, and the bar is raised to half opacity.
        /// </summary>
        private void ActivateSlider()
        {
            if (isItemOpen)
            {
                _sslSeek.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_sslSeek_ValueChanged);
                MainControl.mediaTimer.Stop();
                ZentaTraToolbox.FadeObj(_slSeek, _slSeek.Opacity, 0.5, 0.1);
                MainControl.SliderActive=true;
            }
        }
        private void DeactivateSlider()
        {
            // Detaching a handler that was never attached does nothing, so a release without a
            // prior press is harmless; the bar then fades back toward 0.05.
            _sslSeek.ValueChanged -= _sslSeek_ValueChanged;
            MainControl.mediaTimer.Start();
            if(_slSeek.Opacity>0.05) ZentaTraToolbox.DelayFadeObj(_slSeek, _slSeek.Opacity, 0.05, 5, 1);
            MainControl.SliderActive=false;
        }
        private void AddTitle(string s)
        {
            // Builds the title box from the Title* settings. When a TTF named after TitleFont is
            // among ZentaTraToolbox.FontFiles, the font is loaded with WPF's "folder#Family"
            // syntax from BaseDir; otherwise the family name is resolved normally.
            SolidColorBrush cf= new SolidColorBrush((Color)ColorConverter.ConvertFromString(_config.TitleColor));
            SolidColorBrush cb= new SolidColorBrush((Color)ColorConverter.ConvertFromString(_config.TitleBackground));
            _title=s;
            string fontFi= System.IO.Path.Combine(_config.BaseDir, _config.TitleFont + ".ttf");
            var f = new FontFamily(_config.TitleFont);
            if (ZentaTraToolbox.FontFiles.Contains(fontFi)) f=new FontFamily(System.IO.Path.Combine(_config.BaseDir, "#" + _config.TitleFont));

            // TitleAlignment is tested by substring, and later tests win: "TopLeft" gives Left and
            // Top, and a value containing both "Left" and "Right" ends as Right. Content alignment
            // requires an exact value.
            HorizontalAlignment wA = System.Windows.HorizontalAlignment.Center; // default
            if (_config.TitleAlignment.Contains("Left")) wA = System.Windows.HorizontalAlignment.Left;
            if (_config.TitleAlignment.Contains("Right")) wA = System.Windows.HorizontalAlignment.Right;
            VerticalAlignment hA = VerticalAlignment.Center; // default
            if (_config.TitleAlignment.Contains("Top")) hA = VerticalAlignment.Top;
            if (_config.TitleAlignment.Contains("Bottom")) hA = VerticalAlignment.Bottom;

            HorizontalAlignment wContA = System.Windows.HorizontalAlignment.Center; // default
            if (_config.TitleContentAlignment == "Left") wContA = System.Windows.HorizontalAlignment.Left;
            if (_config.TitleContentAlignment == "Right") wContA = System.Windows.HorizontalAlignment.Right;

            double addMargin=0;
            // With TitleScaling the side margin centres a title of TitleWidth percent: TitleWidth
            // 80 with tileSize 200 gives a margin of 20 and a width of 160.
            if (_config.TitleScaling)
                addMargin=(100-_config.TitleWidth)*MainControl.tileSize/(2*100);

            _tbTitle=new TextBox() 
            { 
                IsReadOnly=true, 
                IsHitTestVisible=false,
                BorderThickness=new Thickness(0),
                TextWrapping=TextWrapping.Wrap, 
                Foreground=cf,
                Background=cb,
                Padding=new Thickness(_config.TitlePadding),
                FontFamily=f,
                FontSize=_config.TitleFontSize,
                FontWeight=ZentaTraToolbox.GetFontWeight(_config.TitleFontWeight),
                Opacity=_config.TitleOpacity,
                Text = _title,
                HorizontalAlignment = wA,
                VerticalAlignment = hA,
                HorizontalContentAlignment = wContA,
                Margin=new Thickness(addMargin+ _config.TitleMargin),
                Width=_config.TitleWidth*MainControl.tileSize/100
           };
            // OnOpened titles are hidden on the closed tile, either replaced by the placeholder
            // text at its own size or made fully transparent.
            if (_config.TitleVisibility=="OnOpened")
            {
                if (_config.TitlePlaceHolder!="")
                {
                    _tbTitle.Text=_config.TitlePlaceHolder;
                    _tbTitle.FontSize=_config.TitlePlaceHolderFontSize;
                }
                else
                    _tbTitle.Opacity=0;
            }
            // With scaling, the title sits in a Viewbox. On the first size change, while the
            // Viewbox width is still NaN, width, font size and margin are set relative to
            // ActualWidth/tileSize; every size change then makes the Viewbox square at
            // ActualWidth, so the title scales with the tile.
            if (_config.TitleScaling)
            {
                _tbTitle.Margin=new Thickness(0);
                _vbTitle=new Viewbox()
                {
                    Margin=new Thickness(0, 0, 0, 0),
                    Child=_tbTitle,
                    HorizontalAlignment = wA,
                    VerticalAlignment = hA
                };
                ItemGrid.Children.Add(_vbTitle);
                Panel.SetZIndex(_vbTitle, 1003);
                SizeChanged += (a,b) =>
                {
                    if (Double.IsNaN(_vbTitle.Width))
                    {
                        _tbTitle.Width=ActualWidth;
                        if (_tbTitle.Text==_config.TitlePlaceHolder)
                            _tbTitle.FontSize=_config.TitlePlaceHolderFontSize * ActualWidth / MainControl.tileSize;
                        else
                            _tbTitle.FontSize=_config.TitleFontSize * ActualWidth / MainControl.tileSize;
                        addMargin=(100-_config.TitleWidth)*ActualWidth/(2*100);
                        _tbTitle.Margin=new Thickness(addMargin+_config.TitleMargin);
                    }
                    _vbTitle.Width=_vbTitle.Height=ActualWidth;
                };
            }
            else
            {
                ItemGrid.Children.Add(_tbTitle);
                Panel.SetZIndex(_tbTitle, 1003);
            }
            // Same glow as the number label: TitleShadow scales blur radius (×8) and sets opacity.
            if (_config.TitleShadow>0)
            {
                DropShadowEffect def= new DropShadowEffect();
                def.Color=Color.FromArgb(255,0,0,0);
                def.Direction=0;
                def.ShadowDepth=0;
                def.BlurRadius=_config.TitleShadow*8;
                def.Opacity=_config.TitleShadow;
                _tbTitle.Effect=def;
            }
        }
        private void ShowTitle()
        {
            // In placeholder mode showing means swapping the real text and size back in; otherwise
            // the title fades from 0 to TitleOpacity.
            if (_config.TitlePlaceHolder!="")
            {
                _tbTitle.Text=_title;
                _tbTitle.FontSize=_config.TitleFontSize;
            }
            else
                ZentaTraToolbox.FadeObj(_tbTitle, 0, _config.TitleOpacity, 0.25);
        }
        private void HideTitle()
        {
            // Mirror of ShowTitle: the placeholder comes back, or the title fades out to 0.
            if (_config.TitlePlaceHolder!="")
            {
                _tbTitle.Text=_config.TitlePlaceHolder;
                _tbTitle.FontSize=_config.TitlePlaceHolderFontSize;
            }
            else
                ZentaTraToolbox.FadeObj(_tbTitle, _config.TitleOpacity, 0, 0.25);
        }


        #region Movements and position

        /// <summary>
        /// ID keys all config lookups; ItemType is fixed at construction apart from the switch to
        /// "web" for configured URLs.
        /// </summary>
        public int ID { get; set; }
        public string ItemType { get; }

        public Image TileView{ get; set; }
        public Image BackView{ get; set; }
        /// <summary>
        /// FullView and BackView are one Image element, so loading the full-size picture replaces
        /// the background picture.
        /// </summary>
        public Image FullView
        {
            get { return BackView; }
            set { BackView = value; }
        }

        public string ImagePath { get; set; }
        public string MediaPath { get; set; }

        public MediaElement AVMedia { get; private set;}
        public Image StillImage { get; private set; }
        public bool MediaLoaded { get; set; }
        public TextBlock TextContainer {get; private set;}
        public UIElement TextObject{get; private set;}

        public UIElement DocElement{get {return _docElement; }}
        public DocumentViewer DocViewer{get {return _docViewer; }}

        /// <summary>
        /// Document parts, set only by InitDocItem: the XPS viewer, or the Viewbox, scroll viewer
        /// and page canvas for image pages.
        /// </summary>
        private DocumentViewer _docViewer;
        private Viewbox _docViewbox;
        private UIElement _docElement;
        private AniScrollViewer _docScroll;
        private Canvas _scrollCanvas;
        public Viewbox DocViewbox{get {return _docViewbox; }}
        public AniScrollViewer DocScroll{get {return _docScroll; }}
        public Canvas ScrollCanvas{get {return _scrollCanvas; }}
        public string DocType
        {
            get { return _config.GetDocType(ID); }
        }
        public string ScrollType
        {
            get { return _config.GetScrollType(ID); }
        }
        /// <summary>
        /// Shared ConfigReader passed to the constructor; all per-item settings are read through it
        /// with ID.
        /// </summary>
        public ConfigReader _config;
        private readonly string _name;
        private readonly HorizontalAlignment _hAlign;
        private readonly VerticalAlignment _vAlign;
        private readonly bool _isTotaal;
        /// <summary>
        /// Picture loaded by LoadBackgroundImage and shared by background, tile and still views;
        /// its size also drives the layout scaling of input, list, doc, scroll and text parts.
        /// </summary>
        private BitmapImage _biPlaatje;
        private String _txtID = "";
        private readonly string _appPath;
        #region Grid
        public Grid ItemGrid { get; private set; }
        #endregion
        #region Size
        private double _targetWidth;
        public double TargetWidth
        {
            get { return _targetWidth; }
            set
            {
                // Setting the target width also sizes the seek sliders to 64 less than it, when a
                // slider exists.
                _targetWidth = value;
                if (_slSeek!=null) _sslSeek.Width=_slSeek.Width=_targetWidth - 64;
            }
        }
        /// <summary>
        /// TargetWidth and TargetHeight are the tile's base open size: CalculateTargetData scales
        /// from them and CloseItem animates TileView back to them.
        /// </summary>
        public double TargetHeight { get; set; }
        /// <summary>
        /// Layout width in item units computed by InitInputItem, InitListItem or AddText; quiz and
        /// text widths are derived from it.
        /// </summary>
        private double _itemWidth;
        #endregion
        #region Properties
        public double Volume
        {
            get { return AVMedia.Volume; }
            set { AVMedia.Volume = value; }
        }
        #endregion
        #region Orientation
        public double CurOrientation;
        /// <summary>
        /// Home point the closed tile animates back to; CalculateTargetData also blends it into the
        /// open position.
        /// </summary>
        public double TarX { get; set; }
        public double TarY { get; set; }
        public bool isItemOpen { get; set; }
        /// <summary>
        /// Countdown value reset to openTime by each interaction with an open tile.
        /// </summary>
        public int cCount { get; set; }
        public int newOr { get; set; }
        #endregion

        public int FixedRotation { get; }
        public bool DoIdleAnimation{ get; }

        /// <summary>
        /// Read from config on each access, unlike the _isTotaal field, which is forced false for
        /// video tiles.
        /// </summary>
        public bool IsTotaal { get { return _config.TotalTileImage(ID); } }

        public MailForm mailForm { get; set; }
        public Viewbox TextView { get; private set; }
        public UIElement lblTitle { get { return _tbTitle; } }
        public Obraro.Slider slSeek { get { return _slSeek; } }
        #endregion

        private void InitDocItem()
        {
            // Doc tiles skip InitItem: they get the style, a 32-unit border in 64-alpha black and
            // the same tinted grid background, and show either an XPS viewer or stacked page
            // images.
            SetStyle();
            SolidColorBrush brbrd= new SolidColorBrush();
            brbrd.Color=Color.FromArgb(64,0,0,0);
            this.BorderBrush=brbrd;
            this.BorderThickness=ItemToolbox.calcMargin(32);
            _txtID = ID.ToString();
            if (_txtID.Length < 2)
            {
                _txtID = "0" + _txtID;
            }
            ItemGrid = new Grid();
            Content = ItemGrid;
            ItemGrid.Background=brbrd;
            LoadBackgroundImage();

            AddText();

            _docViewer = new DocumentViewer();
            _docViewbox = new Viewbox();
            if (_config.GetDocType(ID)=="XPS")
            {
                _docElement=_docViewbox;
                _docViewer.SetResourceReference(StyleProperty, "ScatterDocStyle");

                ItemGrid.Children.Add(_docViewer);
                // FitToWidth runs on each viewer size change, so pages keep the viewer's width as
                // the tile scales.
                _docViewer.SizeChanged += (o,a) => { _docViewer.FitToWidth(); };

            }
            else
            {
                _docElement=_docViewer;
                ItemGrid.Children.Add(_docViewbox);
                _docViewbox.Stretch=System.Windows.Media.Stretch.UniformToFill;
                _docViewbox.Margin=new Thickness(0);
                _docScroll= new AniScrollViewer(); _docViewbox.Child=_docScroll;
                _docScroll.Background=Brushes.Transparent;
                _docScroll.HorizontalAlignment= System.Windows.HorizontalAlignment.Stretch;
                _docScroll.VerticalAlignment= System.Windows.VerticalAlignment.Stretch;
                _docScroll.HorizontalScrollBarVisibility= ScrollBarVisibility.Hidden;
                _docScroll.VerticalScrollBarVisibility= ScrollBarVisibility.Hidden;

                // Same normalisation to the area of 320×240 times scaleFactor; with fixedDocMargin
                // the viewer is lengthened along its scroll axis by fixedDocSize.
                double w=_biPlaatje.Width;
                double h=_biPlaatje.Height;
                double zf = Math.Sqrt((320*240)/(w*h))*ItemToolbox.scaleFactor;
                if (ZentaTraToolbox.fixedDocMargin)
                {
                    if (_config.GetScrollType(ID)=="Hor")
                    {
                        _docScroll.Width=(w*zf)*ZentaTraToolbox.fixedDocSize; _docScroll.Height=(h*zf);
                    }
                    else
                    {
                        _docScroll.Width=(w*zf); _docScroll.Height=(h*zf)*ZentaTraToolbox.fixedDocSize;
                    }
                }
                else
                {
                    _docScroll.Width=(w*zf); _docScroll.Height=(h*zf);
                }
                _scrollCanvas=new Canvas();
                _docScroll.Content=_scrollCanvas;
                _scrollCanvas.Background=Brushes.Transparent;
                // The scroll handler dims the back and forward buttons at the ends of the pages.
                _docScroll.ScrollChanged+=_docScroll_ScrollChanged;
            }
            _docElement.Visibility=Visibility.Hidden;
            Panel.SetZIndex(_docElement, 12);

            CloseButton = addCloseButton(ItemGrid,true);
            SizeButton = addSizeButton(ItemGrid,true);

            // Horizontal documents get left and right buttons, all others up and down; the names
            // decide placement in addScrollButton.
            if (_config.GetScrollType(ID)=="Hor")
                _backButton=addScrollButton(ItemGrid, "pLeft");
            else
                _backButton=addScrollButton(ItemGrid, "pUp");

            if (_config.GetScrollType(ID)=="Hor")
                _fwdButton=addScrollButton(ItemGrid, "pRight");
            else
                _fwdButton=addScrollButton(ItemGrid, "pDown");

            TileView= addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,true);
            OpenButton=addOpenButton(ItemGrid,true);
            SetBackgroundColor();
            SizeChanged += TileItem_SizeChanged;
        }

        #region Document
        public SurfaceButton ScrollBackButton
        { get { return _backButton; } }
        public SurfaceButton ScrollFwdButton
        { get { return _fwdButton; } }

        private Image _docImg;
        private XpsDocument _xpsDoc;

        /// <summary>
        /// Offsets along the scroll axis where each page image starts, in canvas units; filled by
        /// loadDoc and used to snap scrolling to page starts.
        /// </summary>
        private List<double> _pagePos=new List<double>();

        /// <summary>
        /// Loads pages once per open, guarded by MediaLoaded. For JPG or PNG documents it scans
        /// DocDir in sorted name order, and every image whose lowercased path contains MediaPath's
        /// lowercased file name becomes a page laid along the scroll axis on ScrollCanvas. Finally
        /// TileView fades out over 0.7 s and is collapsed.
        /// </summary>
        public void loadDoc()
        {
            if (!MediaLoaded)
            {
                String bmDir = System.IO.Directory.GetCurrentDirectory();
                bmDir = ZentaTraToolbox.GetCurrentPath();

                if (DocType=="XPS")
                {
                    // The XPS file is MediaPath with "." and DocType appended, for example
                    // name.XPS. The package stays open while the viewer shows it and is closed by
                    // clearDoc. The back button starts dimmed, as at the first page.
                    XpsDocument doc=new XpsDocument(MediaPath + "." + DocType, FileAccess.Read);
                    // The loaded sequence is shown at the viewer's width, and the package is kept
                    // in _xpsDoc.
                    var docV=DocViewer;
                    docV.Document=doc.GetFixedDocumentSequence();
                    docV.FitToWidth();
                    _xpsDoc=doc;
                    ((UIElement)_backButton).Opacity=0.3;
                }
                else
                    if (DocType=="JPG" || DocType=="PNG")
                {
                    double px=0;// pagina breedte
                    String bestDir = _config.DocDir;
                    String fName = MediaPath;
                    String[] fileEntries = System.IO.Directory.GetFiles(_config.DocDir);
                    Array.Sort(fileEntries);
                    String bestPart = System.IO.Path.GetFileName(fName);
                    bestPart=bestPart.ToLower();
                    for (int i=0; i<fileEntries.Length; i++)
                    {
                        string ext=System.IO.Path.GetExtension(fileEntries[i]).ToLower();
                        string s1=fileEntries[i].ToLower();
                        if (s1.Contains(bestPart) && ((ext==".png") || (ext==".jpg") || ext==".jpeg"))
                        {
                            BitmapImage bi= ItemToolbox.LoadBitmapImage(fileEntries[i],false);

                            double ww=bi.PixelWidth;
                            double hh=bi.PixelHeight;
                            double rr=ww/hh;
                            double iw=0,ih=0;

                            _docImg =new Image();
                            _docImg.Source=bi;
                            ScrollCanvas.Children.Add(_docImg);
                            _pagePos.Add(px);

                            double l=0,t=0;
                            // Horizontal pages take the viewer's height; without fixedDocMargin an
                            // over-wide page is fitted to the width and centred in a slot one
                            // viewer wide. With a 320×240 viewer, a 1000×1500 page becomes 160×240
                            // at left px+80, and px advances by 320 plus twice defMarg.
                            if (ScrollType=="Hor")
                            {
                                ih=DocScroll.Height;
                                iw=(bi.Width/bi.Height)*ih;
                                if (!ZentaTraToolbox.fixedDocMargin && iw>DocScroll.Width)
                                {
                                    iw=DocScroll.Width;
                                    ih=(bi.Height/bi.Width)*iw;
                                }

                                if (!ZentaTraToolbox.fixedDocMargin)
                                    l=px+(DocScroll.Width-iw)/2;
                                else
                                    l=px;

                                t=(DocScroll.Height-ih)/2;
                                Canvas.SetLeft(_docImg, l); Canvas.SetTop(_docImg, t);
                                _docImg.Width=iw; _docImg.Height=ih;

                                // The canvas is widened after each page so the scroll viewer can
                                // reach it; fixed-margin pages abut at their own widths.
                                if (!ZentaTraToolbox.fixedDocMargin)
                                    px=px+DocScroll.Width+ZentaTraToolbox.defMarg*2;
                                else
                                    px=px+iw+ZentaTraToolbox.defMarg*2;
                                ScrollCanvas.Width=px;
                            }
                            // Vertical mirror of the horizontal layout: pages take the viewer's
                            // width, are fitted to its height when needed and stacked downward.
                            if (ScrollType=="Ver")
                            {
                                iw=DocScroll.Width;
                                ih=(bi.Height/bi.Width)*iw;

                                if (!ZentaTraToolbox.fixedDocMargin && ih>DocScroll.Height)
                                {
                                    ih=DocScroll.Height;
                                    iw=(bi.Width/bi.Height)*ih;
                                }

                                if (!ZentaTraToolbox.fixedDocMargin)
                                    t=px+(DocScroll.Height-ih)/2;
                                else
                                    t=px;

                                l=(DocScroll.Width-iw)/2;
                                Canvas.SetLeft(_docImg, l); Canvas.SetTop(_docImg, t);
                                _docImg.Width=iw; _docImg.Height=ih;

                                if (!ZentaTraToolbox.fixedDocMargin)
                                    px=px+DocScroll.Height+ZentaTraToolbox.defMarg*2;
                                else
                                    px=px+ih+ZentaTraToolbox.defMarg*2;
                                ScrollCanvas.Height=px;
                            }
                            String s=System.IO.Path.GetFileName(fileEntries[i]);
                            // f is the page's displayed width over its pixel width; it is passed
                            // with the file name and position to MainControl.dmManager.
                            double f=iw / ww;

                            MainControl.dmManager.AddMedia(s, ScrollCanvas, l, t, f);
                        }
                    }
                }
                MediaLoaded=true;
            }
            Image wImage=TileView;
            DoubleAnimation da = new DoubleAnimation();
            da.FillBehavior = FillBehavior.Stop;  // verlaat animatie, zet nieuwe waarde
            da.To = 0;
            da.Duration = new Duration(TimeSpan.FromSeconds(0.7));
            // The fade uses FillBehavior.Stop, so collapsing the picture on completion keeps it
            // from popping back to full opacity.
            da.Completed += (s, ee) => { wImage.Visibility = Visibility.Collapsed; };
            wImage.BeginAnimation(OpacityProperty, da);
        }
        public void clearDoc()
        {
            // Undoes loadDoc: the XPS document is detached and its package closed, or the page
            // images are removed, the canvas extent along the scroll axis reset to 0 and the page
            // offsets cleared. GC.Collect releases the decoded page bitmaps promptly.
            if (MediaLoaded)
            {
                if (DocType=="XPS")
                {
                    DocViewer.Document=null;
                    if (_xpsDoc!=null) { _xpsDoc.Close(); _xpsDoc=null; }
                }
                else
                    if (DocType=="JPG" || DocType=="PNG")
                {
                    ScrollCanvas.Children.Clear();
                    if (ScrollType=="Hor")
                        ScrollCanvas.Width=0;
                    else
                        ScrollCanvas.Height=0;
                    GC.Collect();
                    _pagePos.Clear();
                }
                MediaLoaded=false;
            }
        }
        /// <summary>
        /// Animates the viewer's offset by about one viewer width or height over 1 s; dir 1 and 2
        /// move horizontally, 3 and 4 vertically.
        /// </summary>
        void doScroll(DocumentViewer wDocViewer, int dir)
        {
            // snel naar de volgende/vorige pagina scrollen.

            Storyboard timeline = new Storyboard();

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(TimeSpan.FromSeconds(1.0));
            timeline.Children.Add(da);

            Storyboard.SetTarget(da, wDocViewer);
            if (dir == 1 || dir == 2)
            {
                da.From = wDocViewer.HorizontalOffset;
                if (dir == 1)
                    da.To = wDocViewer.HorizontalOffset + wDocViewer.ActualWidth + 8;
                else
                    da.To = wDocViewer.HorizontalOffset - wDocViewer.ActualWidth + 8;
                Storyboard.SetTargetProperty(da, new PropertyPath(DocumentViewer.HorizontalOffsetProperty));
            }
            else
            {
                da.From = wDocViewer.VerticalOffset;
                if (dir == 3)
                    da.To = wDocViewer.VerticalOffset + wDocViewer.ActualHeight + 8;
                else
                    da.To = wDocViewer.VerticalOffset - wDocViewer.ActualHeight + 8;
                Storyboard.SetTargetProperty(da, new PropertyPath(DocumentViewer.VerticalOffsetProperty));
            }
            timeline.Begin(this);
        }
        void DocScrollStart(SurfaceButton b)
        {
            // A button aligned Left or Top means backward. XPS documents scroll by viewer size
            // through doScroll; image pages snap to the next or previous page start.
            if (DocType == "XPS")
            {
                double inc = 1;
                if (b.HorizontalAlignment == System.Windows.HorizontalAlignment.Left || b.VerticalAlignment == System.Windows.VerticalAlignment.Top) inc = -inc;
                if (ScrollType=="Hor")
                {
                    if (inc > 0) doScroll(DocViewer, 1);
                    else doScroll(DocViewer, 2);
                }
                else
                {
                    if (inc > 0) doScroll(DocViewer, 3);
                    else doScroll(DocViewer, 4);
                }
            }
            else
            {
                Duration tm= new Duration(TimeSpan.FromMilliseconds(400));

                double p=DocScroll.ContentHorizontalOffset;
                if (ScrollType != "Hor") p = DocScroll.ContentVerticalOffset;
                // The loop finds the first page start above the offset, the next page. Backward
                // steps one page, and one more when the offset is exactly on a page start. With
                // starts [0, 340, 680] at 340, forward gives 680 and back gives 0; at 500, back
                // gives 340.
                int cp=0;
                
                while (p>=_pagePos[cp] && cp<_pagePos.Count-1) cp++;
                if (b.HorizontalAlignment == System.Windows.HorizontalAlignment.Left || b.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                {
                    cp--; if (cp<0) cp=0;
                    if (_pagePos[cp]==p) cp--;                    
                }
                if (cp<0) cp=0;
                if (cp>_pagePos.Count-1) cp=_pagePos.Count-1;
                if (ScrollType=="Hor")
                {
                    DocScroll.ScrollToPosition(_pagePos[cp], 0, tm);
                }
                else
                {
                    DocScroll.ScrollToPosition(0, _pagePos[cp], tm);
                }
            }
            // Scrolling counts as interaction and resets the open countdown.
            cCount=MainControl.openTime;
        }

        private void _docScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Back dims at offset 0 and forward once the last page start is reached; the
            // horizontal offset is read.
            if (_pagePos.Count>0)
            {
                double p=DocScroll.ContentHorizontalOffset;
                if (p<=0)
                    ((UIElement)_backButton).Opacity=0.3;
                else
                    ((UIElement)_backButton).Opacity=1.0;
                if (p>=_pagePos[_pagePos.Count-1])
                    ((UIElement)_fwdButton).Opacity=0.3;
                else
                    ((UIElement)_fwdButton).Opacity=1.0;
            }
        }
        #endregion
        #region Scroll
        private SurfaceButton _backButton=null;
        private SurfaceButton _fwdButton=null;
        private Viewbox _scrollViewbox;
        private UIElement _scrollElement;
        private AniScrollViewer _scrollViewer;
        private Image _scrollImage;

        private void InitScrollItem()
        {
            // Scroll tiles show one large image panned in a scroll viewer. They skip InitItem, get
            // the style, a 32-unit transparent border and the usual background picture, and size
            // the viewer with the same 320×240 normalisation as doc tiles.
            SetStyle();
            var br= new SolidColorBrush();
            br.Color=Color.FromArgb(64,0,0,0);
            this.BorderBrush=br;
            this.BorderThickness=ItemToolbox.calcMargin(32);
            this.BorderBrush=Brushes.Transparent;
            _txtID = ID.ToString();
            if (_txtID.Length < 2)
            {
                _txtID = "0" + _txtID;
            }
            ItemGrid = new Grid();
            Content = ItemGrid;
            ItemGrid.Background=Brushes.Transparent;
            LoadBackgroundImage();
            BackView = addBackGround(ItemGrid, _biPlaatje, _isTotaal);
            if (!_config.TotalTileImage(ID)) BackView.Opacity=0;
            _scrollViewbox = new Viewbox();
            _scrollElement=_scrollViewbox;
            ItemGrid.Children.Add(_scrollViewbox);
            _scrollViewbox.Stretch=System.Windows.Media.Stretch.UniformToFill;
            _scrollViewbox.Margin=new Thickness(0);
            _scrollViewer= new AniScrollViewer(); _scrollViewbox.Child=_scrollViewer;
            _scrollViewer.Background=Brushes.Transparent;
            _scrollViewer.HorizontalAlignment= System.Windows.HorizontalAlignment.Stretch;
            _scrollViewer.VerticalAlignment= System.Windows.VerticalAlignment.Stretch;
            _scrollViewer.HorizontalScrollBarVisibility= ScrollBarVisibility.Hidden;
            _scrollViewer.VerticalScrollBarVisibility= ScrollBarVisibility.Hidden;


            double w=_biPlaatje.Width;
            double h=_biPlaatje.Height;
            double zf = Math.Sqrt((320*240)/(w*h))*ItemToolbox.scaleFactor;
            if (ZentaTraToolbox.fixedDocMargin)
            {
                if (_config.GetScrollType(ID)=="Hor")
                {
                    _scrollViewer.Width=(w*zf)*ZentaTraToolbox.fixedDocSize; _scrollViewer.Height=(h*zf);
                }
                else
                {
                    _scrollViewer.Width=(w*zf); _scrollViewer.Height=(h*zf)*ZentaTraToolbox.fixedDocSize;
                }
            }
            else
            {
                _scrollViewer.Width=(w*zf); _scrollViewer.Height=(h*zf);
            }
            _scrollImage=new Image();
            _scrollElement.Visibility=Visibility.Hidden;
            Panel.SetZIndex(_scrollElement, 12);

            CloseButton = addCloseButton(ItemGrid,true);
            CloseButton.Margin=ItemToolbox.calcMargin(0,-32,0,0);
            SizeButton = addSizeButton(ItemGrid,true);

            TileView= addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,true);
            // In total-image mode the background already shows the picture, so TileView is hidden.
            if (_isTotaal) TileView.Visibility=Visibility.Collapsed;
            OpenButton=addOpenButton(ItemGrid,true);

            // Touch counting switches off hit testing on the scroll viewer while any touch is down
            // on the tile and restores it when the count drops below 1.
            PreviewTouchDown += ScrollItem_TouchDown;
            PreviewTouchUp += ScrollItem_TouchUp;
            Loaded += TileItem_Loaded;
            // Closing restores the background and tile picture that loadScroll and CloseItem had
            // hidden.
            CloseButton.Click+=ScrollCloseButton_Click;
        }

        private void ScrollCloseButton_Click(object sender, RoutedEventArgs e)
        {
            BackView.Visibility=Visibility.Visible;
            TileView.Visibility=Visibility.Visible;
        }

        private void TileItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once, unsubscribing itself, when the template is applied and its "shadow" part
            // can be found; failures are reported under code 841.
            Loaded-=TileItem_Loaded;
            var s = Template.FindName("shadow", this) as SurfaceShadowChrome;
            // schaduw uitschakelen
            try
            {
                s.Visibility=Visibility.Collapsed;
            }
            catch (Exception En)
            {
                BugReporter.ReportBug(841, En);
            }
        }

        private int TouchNum=0;

        private void ScrollItem_TouchUp(object sender, TouchEventArgs e)
        {
            TouchNum--;
            if (TouchNum<1)
            {
                _scrollViewer.IsHitTestVisible=true;
            }
        }

        private void ScrollItem_TouchDown(object sender, TouchEventArgs e)
        {
            TouchNum++;
            if (TouchNum>0)
            {
                _scrollViewer.IsHitTestVisible=false;
            }
        }

        public void loadScroll()
        {
            // Each load resets the touch count and restores hit testing, so counts left over from
            // the last open do not carry over.
            _scrollViewer.IsHitTestVisible=true;
            TouchNum=0;
            BitmapImage bi= ItemToolbox.LoadBitmapImage(MediaPath,false);
            _scrollImage.Source=bi;
            // "Zoom" shows the image at half its pixel size; horizontal type or a landscape image
            // fits the height to the viewer for sideways panning, and anything else fits the
            // width.
            if (_config.GetScrollType(ID)=="Zoom")
            {
                _scrollImage.Width=bi.PixelWidth/2;
                _scrollImage.Height=bi.PixelHeight/2;
            }
            else
            if (_config.GetScrollType(ID)=="Hor" || bi.Width>bi.Height)
                _scrollImage.Height=_scrollViewer.ActualHeight;
            else
                _scrollImage.Width=_scrollViewer.ActualWidth;

            _scrollViewer.Content=_scrollImage;
            _scrollElement.Visibility=Visibility.Visible;
            // The viewer becomes visible and the tile picture fades out, leaving the scrolled
            // image on top.
            ZentaTraToolbox.FadeObj(TileView, 1, 0, 0.5);
            MediaLoaded=true;
        }
        public void clearScroll()
        {
            // Guarded by MediaLoaded, so a close without a prior load does nothing; dropping
            // Source releases the scroll image.
            if (MediaLoaded)
            {
                BackView.Visibility=Visibility.Visible;
                _scrollElement.Visibility=Visibility.Collapsed;
                _scrollImage.Source=null;
                MediaLoaded=false;
            }
        }
        void ScrollStart(SurfaceButton b)
        {
            // Same page-snap search as DocScrollStart, over DocScroll and _pagePos.
            Duration tm= new Duration(TimeSpan.FromMilliseconds(400));
            double p=DocScroll.ContentHorizontalOffset;
            if (ScrollType != "Hor") p = DocScroll.ContentVerticalOffset;
            int cp=0;
            
            while (p>=_pagePos[cp] && cp<_pagePos.Count-1) cp++;
            if (b.HorizontalAlignment == System.Windows.HorizontalAlignment.Left || b.VerticalAlignment == System.Windows.VerticalAlignment.Top)
            {
                cp--; if (cp<0) cp=0;
                if (_pagePos[cp]==p) cp--;
            }
            if (cp<0) cp=0;
            if (cp>_pagePos.Count-1) cp=_pagePos.Count-1;
            if (ScrollType=="Hor")
            {
                DocScroll.ScrollToPosition(_pagePos[cp], 0, tm);
            }
            else
            {
                DocScroll.ScrollToPosition(0, _pagePos[cp], tm);
            }
            cCount=MainControl.openTime;
        }
        private void _scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_pagePos.Count>0)
            {
                double p=DocScroll.ContentHorizontalOffset;
                if (p<=0)
                    ((UIElement)_backButton).Opacity=0.3;
                else
                    ((UIElement)_backButton).Opacity=1.0;
                if (p>=_pagePos[_pagePos.Count-1])
                    ((UIElement)_fwdButton).Opacity=0.3;
                else
                    ((UIElement)_fwdButton).Opacity=1.0;
            }
        }

        #endregion

        #region Handle Input clicks

        /// <summary>
        /// Attaches all click handlers and must run once after construction, since a second call
        /// would attach them twice. In OpenFromScroll mode the open button gets no handler.
        /// </summary>
        public void AddButtonHandlers()
        {
            if (OpenButton != null)
            {
                if (!(_config.OpenFromScroll)) 
                    OpenButton.Click += new RoutedEventHandler(Open_Click);
             }

            if (CloseButton != null)
            {
                CloseButton.Click += new RoutedEventHandler(Close_Click);
            }
                        
            if (PlayButton != null)
            {
                PlayButton.Click += new RoutedEventHandler(Play_Click);
            }
            if (PauseButton != null)
            {
                PauseButton.Click += new RoutedEventHandler(Pause_Click);
            }
            if (InfoButton != null)
            {
                InfoButton.Click += new RoutedEventHandler(Info_Click);
            }
            if (InfoCloseButton != null)
            {
                InfoCloseButton.Click += new RoutedEventHandler(Info_Click);
            }

            if (_backButton != null)
            {
                _backButton.Click += new RoutedEventHandler(Scroll_Click);
            }
            if (_fwdButton != null)
            {
                _fwdButton.Click += new RoutedEventHandler(Scroll_Click);
            }

            if (_launchButton != null)
            {
                _launchButton.Click += new RoutedEventHandler(_launchButton_Click);
            }
            if (AVMedia!=null) AVMedia.MediaEnded += new RoutedEventHandler(Element_MediaEnded);
        }
        public void MoveToTop()
        {
            // Moves the tile from MainScatter into TopScatter above its highest item; a tile not
            // in MainScatter is left where it is, and failures go to code 842.
            try
            {
                if (MainControl.MainScatter.Items.Contains(this))
                {
                    MainControl.MainScatter.Items.Remove(this);
                    MainControl.TopScatter.Items.Add(this);
                    ZIndex = ZentaTraToolbox.GetHighestZIndex(MainControl.TopScatter) +1;
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(842, e);
            }
        }
        public void MoveToBottom()
        {
            // Returns the tile to MainScatter at ZIndex 0, only when it is in TopScatter; failures
            // go to code 843.
            try
            {
                if (MainControl.TopScatter.Items.Contains(this))
                {
                    MainControl.TopScatter.Items.Remove(this);
                    MainControl.MainScatter.Items.Add(this);
                    ZIndex = 0;
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(843, e);
            }
        }

        #region Media Interaction

        void Play_Click(object sender, RoutedEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            // The press is ignored when the last media button recorded in MainControl is the
            // current pause button; otherwise it is recorded and playback starts.
            if (MainControl.pButtonPressed!=MainControl.oMedia_PS)
            {
                MainControl.pButtonPressed=b;
                PlayMedia(b);
            }
        }
        private void Play_Touch(object sender, TouchEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            if (MainControl.pButtonPressed!=MainControl.oMedia_PS)
            {
                MainControl.pButtonPressed=b;
                PlayMedia(b);
            }
        }
        void LoadMedia()
        {
            // Sets the source once per load. Paths whose folder contains '&' are redirected to a
            // file of the same name in a "TempVideo" folder four levels up: A\B\C\D&E\f.mp4 plays
            // A\TempVideo\f.mp4. That path also resets volume to 0, so PlayMedia sets the volume
            // afterwards.
            if (!MediaLoaded)
            {
                string d=Path.GetDirectoryName(MediaPath);
                if (d.Contains("&"))
                {
                    var f=Path.GetFileName(MediaPath);
                    var eventdir=Path.GetDirectoryName(MediaPath);
                    var maindir=Path.GetDirectoryName(eventdir);
                    var contdir=Path.GetDirectoryName(maindir);
                    var tvdir=Path.GetDirectoryName(contdir);
                    var tempdir=Path.Combine(tvdir,"TempVideo");
                    var tempfile=Path.Combine(tempdir,f);
                    AVMedia.Volume=0;
                    AVMedia.Source=new System.Uri(tempfile, System.UriKind.Absolute);
                }
                else
                    AVMedia.Source=new System.Uri(MediaPath, System.UriKind.Absolute);

                MediaLoaded=true;
            }
        }
        public void PlayMedia(SurfaceButton b)
        {
            // Only one medium plays app-wide: any current one is paused, and this tile's media
            // element, still, buttons and ID are recorded in MainControl's shared fields, which
            // CloseItem, pauseMedia and the media end handler read.
            AVMedia.Visibility=Visibility.Visible;
            MainControl.BackTune.Pause();
            if (MainControl.oMedia!=null) MainControl.Pause_Media(false);
            MainControl.oMedia=AVMedia;
            MainControl.mediaItem=this;
            MainControl.oMedia_BG=StillImage;
            MainControl.oMedia_PL=PlayButton;
            MainControl.oMedia_PS=PauseButton;
            MainControl.oPlaying=ID;
            MainControl.oMedia_BG.Visibility=Visibility.Hidden;
            MainControl.oMedia.Visibility=Visibility.Visible;
            // Button fades run only on a fully open tile, so auto-play during closing leaves the
            // buttons hidden.
            if (!isClosing && isItemOpen)
            {
                ZentaTraToolbox.FadeObj(PauseButton, 0, 1, 0.25);
                ZentaTraToolbox.FadeObj(PlayButton, 1, 0, 0.25);
            }
            MainControl.oMedia.SpeedRatio=MainControl.speedRatio;
            LoadMedia();
            AVMedia.Volume=_config.CalcVolume;
            MainControl.oMedia.Play();
            MainControl.mediaTimer.Start();
        }

        void Pause_Click(object sender, RoutedEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            if (MainControl.pButtonPressed!=MainControl.oMedia_PL)
            {
                MainControl.pButtonPressed=b;
                pauseMedia();

            }
        }
        private void Pause_Touch(object sender, TouchEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            if (MainControl.pButtonPressed!=MainControl.oMedia_PL)
            {
                MainControl.pButtonPressed=b;
                pauseMedia();
            }
        }
        private void pauseMedia()
        {
            // Only the tile whose ID is the one playing pauses; the background tune resumes and
            // the jukebox is stopped.
            if (ID==MainControl.oPlaying)
            {
                MainControl.oMedia.Pause();
                MainControl.BackTune.Play();
                if (!isClosing && isItemOpen)
                {
                    ZentaTraToolbox.FadeObj(PlayButton, 0, 1, 0.25);
                    ZentaTraToolbox.FadeObj(PauseButton, 1, 0, 0.25);
                }
                MainControl.StopJukebox();
            }
        }
        void Element_MediaEnded(object sender, EventArgs e)
        {
            // The shared medium rewinds to zero and the buttons return to play; while the jukebox
            // runs, AutoOpenCounter is set to AutoOpenTime.
            MainControl.oMedia.Stop();
            MainControl.oMedia.Position=new TimeSpan(0, 0, 0, 0, 0);
            if (!isClosing && isItemOpen)
            {
                ZentaTraToolbox.FadeObj(PlayButton, 0, 1, 0.25);
                ZentaTraToolbox.FadeObj(PauseButton, 1, 0, 0.25);
            }
            MainControl.BackTune.Play();
            if (MainControl.JukeboxRunning)
            {
                MainControl.AutoOpenCounter=_config.AutoOpenTime;
            }
        }
        #endregion
        void Info_Click(object sender, RoutedEventArgs e)
        {
            // The last info button pressed is recorded and a repeat press of the same button is
            // ignored; since info and info close are different buttons, alternating between them
            // toggles the text.
            SurfaceButton b = (SurfaceButton)e.Source;
            if (MainControl.iButtonPressed!=b)
            {
                MainControl.iButtonPressed=b;
                showInfo();
            }
        }
        private void Info_Touch(object sender, TouchEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            if (MainControl.iButtonPressed!=b)
            {
                MainControl.iButtonPressed=b;
                showInfo();
            }
        }
        private void showInfo()
        {
            // Toggles the text. Hiding fades it out and restores MaxHeight; showing doubles
            // MaxHeight so the text fits, reshuffles a quiz when QuizReset is "OpenInfo", places
            // drop text and fades the text in. Speech reads only rendered text (a Viewbox with a
            // TextBlock) that is not empty.
            if (TextObject!=null)
            {
                if (TextObject.Visibility==Visibility.Visible)
                {
                    MaxHeight=ItemToolbox.maxSize;
                    ZentaTraToolbox.FadeObj(TextObject, _config.TextOpacity, 0, 0.25);
                    ZentaTraToolbox.FadeObj(InfoButton, 0, 1, 0.25);
                    InfoCloseButton.Visibility=Visibility.Visible;
                    ZentaTraToolbox.FadeObj(InfoCloseButton, 1, 0, 0.25);
                }
                else
                {
                    MaxHeight=ItemToolbox.maxSize*2;
                    if (ItemType=="quiz")
                        if (_config.QuizReset=="OpenInfo")
                        {
                            ShuffleAnswers();
                        }
                    if (_config.DropText)
                    {
                        setDropText();
                    }
                    ZentaTraToolbox.FadeObj(TextObject,0,  _config.TextOpacity, 0.25);
                    ZentaTraToolbox.FadeObj(InfoCloseButton,0,  1, 0.25);
                    ZentaTraToolbox.FadeObj(InfoButton,1,  0, 0.25);
                    if (_config.SpeechEnabled)
                    {
                        if (TextObject.GetType()==typeof(Viewbox))
                            if (TextContainer!=null)
                            {
                                if (TextContainer.Text!=string.Empty)
                                    MainControl.Say( TextContainer.Text);
                            }
                    }
                }
            }
            cCount=MainControl.openTime;
        }

        public void Scroll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Doc tiles snap through their pages; other tiles take the scroll path.
            SurfaceButton b = (SurfaceButton)e.Source;
            if (CheckType("doc")) DocScrollStart(b);
            else ScrollStart(b);
        }
        public void Scroll_Touch(object sender, System.Windows.Input.TouchEventArgs e)
        {
            SurfaceButton b = (SurfaceButton)e.Source;
            if (CheckType("doc")) DocScrollStart(b);
            else ScrollStart(b);
        }
        #endregion

        #region App Launcher
        private void _launchButton_Click(object sender, RoutedEventArgs e)
        {
            // The app path is resolved against the config file's directory and, failing that,
            // under BaseDir; the button stays disabled until the shared wait timer ticks.
            var cfPath = Path.GetDirectoryName(Application.Current.Properties["ConfigFilePath"].ToString());

            var path = Path.Combine(cfPath, _appPath);
            if(!File.Exists(path)) path=Path.Combine(_config.BaseDir, path);
            if (File.Exists(path))
            {
                _launchButton.IsEnabled=false;
                MainControl.StartApplication(path);
                MainControl.waitTimer.Tick+=WaitTimer_Tick;
                MainControl.waitTimer.Start();
            }
        }

        private void WaitTimer_Tick(object sender, EventArgs e)
        {
            // The handler detaches itself so the shared timer does not re-enable this button on
            // later launches from other tiles.
            MainControl.waitTimer.Stop();
            _launchButton.IsEnabled=true;
            MainControl.waitTimer.Tick-=WaitTimer_Tick;
        }

        #endregion

        #region List items
        /// <summary>
        /// List tile state: field labels and choices read from the list file, the grid they are
        /// laid out in, the multi-select choice list, and the save, cancel and tag update buttons.
        /// </summary>
        private int _propNum;
        private int _choiceNum;
        private List<string> _propList;
        private List<string> _choiceList;
        private Grid _listItemGrid;
        private SurfaceListBox _selectList;
        private SurfaceButton _listEnterButton;
        private SurfaceButton _listCancelButton;
        public SurfaceButton ListUpdateButton { get; private set; }
        #region Init

        private void InitListItem()
        {
            // List tiles cannot be scaled; the layout width follows the 320×240 area rule times
            // scaleFactor and listScaler.
            base.CanScale=false;
            GetListData();

            double w= _biPlaatje.PixelWidth;
            double h= _biPlaatje.PixelHeight;
            double f=ItemToolbox.scaleFactor*ItemToolbox.listScaler*Math.Sqrt((320*240)/(w*h)); 
            _itemWidth=w*f;

            CreateListGrid();
            CreateInputFields();
            AddListButtons();
            AddListTags();
            AddSelectionList();
            CloseButton = addCloseButton(ItemGrid,false);
            SizeButton = addSizeButton(ItemGrid,false);
            TileView= addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,false);
            OpenButton=addOpenButton(ItemGrid,false);
        }
        private void GetListData()
        {
            _propList = new List<string>();
            _choiceList = new List<string>();
            int lc = 0;
            // Lines starting "###" are section markers; non-empty lines after exactly one marker
            // become field labels, all other non-empty lines become choices. "###, Name, Mail,
            // ###, A, B" gives fields Name and Mail and choices A and B.
            using (StreamReader tr = new StreamReader(_config.GetListPath(ID)))
            {
                string s;
                while ((s = tr.ReadLine()) != null)
                {
                    // now find lines with "Keuzes" to know wat is a property and wat is a choice
                    if (s.StartsWith("###"))
                    {
                        lc++;
                    }
                    else
                    {
                        if (s != "")
                        {
                            if (lc == 1)
                            {
                                _propList.Add(s);
                            }
                            else
                            {
                                _choiceList.Add(s);
                            }
                        }
                    }
                }
            }
            _propNum = _propList.Count;
            _choiceNum = _choiceList.Count;
        }
        private void CreateListGrid()
        {
            _listItemGrid = new Grid();
            // Only a listScaler of exactly 1.6 uses a 3×5 inner grid: 24-unit side columns, and
            // rows for a 104-unit header, the choice list, an 8-unit gap, the fields
            // (propNum·32+8) and 64 units of buttons, all times scaleFactor. Otherwise controls go
            // straight onto ItemGrid and are placed by margins.
            if (ItemToolbox.listScaler == 1.6)
            {
                ItemGrid.Children.Add(_listItemGrid);
                for (int gc=0; gc<3; gc++)
                {
                    ColumnDefinition wCol = new ColumnDefinition();
                    if (gc==0 || gc==2) wCol.Width= new GridLength(ItemToolbox.scaleFactor*24, GridUnitType.Pixel); else wCol.Width= new GridLength(1, GridUnitType.Star);
                    _listItemGrid.ColumnDefinitions.Add(wCol);
                }
                for (int gc=0; gc<5; gc++)
                {
                    RowDefinition rij = new RowDefinition();
                    if (gc == 0) rij.Height = new GridLength(ItemToolbox.scaleFactor * 104, GridUnitType.Pixel);
                    if (gc == 1) rij.Height = new GridLength(1, GridUnitType.Star);
                    if (gc == 2) rij.Height = new GridLength(ItemToolbox.scaleFactor * 8, GridUnitType.Pixel);
                    if (gc == 3) rij.Height = new GridLength(ItemToolbox.scaleFactor * (_propNum * 32 + 8), GridUnitType.Pixel);
                    if (gc == 4) rij.Height = new GridLength(ItemToolbox.scaleFactor * 64, GridUnitType.Pixel);
                    _listItemGrid.RowDefinitions.Add(rij);
                }
                Panel.SetZIndex(_listItemGrid, 42);
            }
            else
            {
                _listItemGrid = ItemGrid;
            }
        }
        private void CreateInputFields()
        {
            // Each label and field is registered in ItemToolbox.iLabel and iTextBox under [ID, j];
            // checkInput, clearFields, the save handler and updateClick read them there. Bottom
            // margins stack rows upward: with 3 fields, j = 0, 1, 2 get 56, 28 and 0.
            for (int j=0; j<_propNum; j++)
            {
                Label lab = new Label();
                lab.SetResourceReference(StyleProperty, "LijstLabel");
                lab.FontSize=ItemToolbox.scaleFactor*14;
                lab.Content = _propList[j];
                _listItemGrid.Children.Add(lab);
                ItemToolbox.iLabel[ID, j] = lab;

                SurfaceTextBox tbox = new SurfaceTextBox();
                tbox.SetResourceReference(StyleProperty, "LijstTextbox");
                tbox.TextChanged += ListTextChanged;
                _listItemGrid.Children.Add(tbox);
                ItemToolbox.iTextBox[ID, j] = tbox;

                if (ItemToolbox.listScaler == 1.6)
                {
                    lab.Margin=ItemToolbox.calcMargin(0, 0, 120*ItemToolbox.listScaler, (_propList.Count-j)*28-28);
                    Grid.SetColumn(lab,1);
                    Grid.SetRow(lab, 3);
                    tbox.FontSize=ItemToolbox.scaleFactor*14;
                    tbox.Height=ItemToolbox.scaleFactor*24;
                    tbox.Margin=ItemToolbox.calcMargin(120, 0, 8, (_propList.Count-j)*28-28);
                    Grid.SetColumn(tbox, 1);
                    Grid.SetRow(tbox, 3);
                }
                else
                {
                    lab.Margin = ItemToolbox.calcMargin(0, 0, _itemWidth - 112, (_propList.Count - j) * 32 + 24);
                    Panel.SetZIndex(lab, 42 + j);
                    tbox.Margin = new Thickness(112, 0, 28, (_propList.Count - j) * 32 + 24);
                    Panel.SetZIndex(tbox, 52 + j);
                }
            }
        }
        private void AddListButtons()
        {
            // Both buttons start disabled and are enabled by checkInput; the configured button
            // colour applies only when one is set.
            string bg = _config.GetButCol(ID);
            SolidColorBrush col = new SolidColorBrush();
            if (bg != null) col.Color = (Color)ColorConverter.ConvertFromString(bg);

            _listEnterButton = new SurfaceButton();
            _listEnterButton.SetResourceReference(StyleProperty, "LijstButton");
            if (bg!=null) _listEnterButton.Background = col;
            _listEnterButton.IsEnabled = false;
            _listEnterButton.Content = "Opslaan";
            _listEnterButton.Click += ListEnterClick;
            _listEnterButton.Name="EBtn";
            _listItemGrid.Children.Add(_listEnterButton);

            _listCancelButton = new SurfaceButton();
            _listCancelButton.SetResourceReference(StyleProperty, "LijstButton");
            if (bg != null) _listCancelButton.Background = col;
            _listCancelButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            _listCancelButton.IsEnabled = false;
            _listCancelButton.Content = "Annuleer";
            _listCancelButton.Click += ListCancelClick;
            _listCancelButton.Name="CBtn";
            _listItemGrid.Children.Add(_listCancelButton);

            if (ItemToolbox.listScaler == 1.6)
            {
                _listEnterButton.Margin = ItemToolbox.calcMargin(0, 0, 8, 10);
                _listEnterButton.FontSize=ItemToolbox.scaleFactor*14;
                _listEnterButton.Width=ItemToolbox.scaleFactor*96;
                _listEnterButton.Height=ItemToolbox.scaleFactor*24;
                Grid.SetColumn(_listEnterButton, 1);
                Grid.SetRow(_listEnterButton, 4);
                _listCancelButton.Margin = ItemToolbox.calcMargin(8, 0, 0, 10);
                _listCancelButton.FontSize=ItemToolbox.scaleFactor*14;
                _listCancelButton.Width=ItemToolbox.scaleFactor*96;
                _listCancelButton.Height=ItemToolbox.scaleFactor*24;
                Grid.SetColumn(_listCancelButton, 1);
                Grid.SetRow(_listCancelButton, 4);
            }
            else
            {
                _listEnterButton.Margin = new Thickness(0, 0, 28, 8);
                Panel.SetZIndex(_listEnterButton, 69);
                _listCancelButton.Margin = new Thickness(28, 0, 0, 8);
                Panel.SetZIndex(_listCancelButton, 68);
            }
        }
        private void AddListTags()
        {
            // The update button exists only when a tag list is present and starts collapsed and
            // disabled.
            if (TagManager.tagListPresent)
            {
                string bg = _config.GetButCol(ID);
                var col = new SolidColorBrush();
                if (bg != null) col.Color = (Color)ColorConverter.ConvertFromString(bg);
                ListUpdateButton = new SurfaceButton();
                ListUpdateButton.SetResourceReference(StyleProperty, "LijstButton");
                if (bg != null) ListUpdateButton.Background = col;
                ListUpdateButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                ListUpdateButton.IsEnabled = false;
                ListUpdateButton.Content = "Bijwerken";
                ListUpdateButton.Click += updateClick;
                ListUpdateButton.Name="UBtn";
                ListUpdateButton.FontSize = 9;
                ListUpdateButton.Width = 72;
                ListUpdateButton.Height = 16;
                ListUpdateButton.Visibility = Visibility.Collapsed;
                _listItemGrid.Children.Add(ListUpdateButton);

                if (ItemToolbox.listScaler==1.6)
                {
                    ListUpdateButton.Margin=ItemToolbox.calcMargin(0, 0, 0, 14);
                    ListUpdateButton.FontSize=ItemToolbox.scaleFactor*9;
                    ListUpdateButton.Width=ItemToolbox.scaleFactor*72;
                    ListUpdateButton.Height=ItemToolbox.scaleFactor*16;
                    Grid.SetColumn(ListUpdateButton, 1);
                    Grid.SetRow(ListUpdateButton, 4);
                }
                else
                {
                    ListUpdateButton.Margin = new Thickness(0, 0, 0, 8);
                    Panel.SetZIndex(ListUpdateButton, 67);
                }
            }
        }
        private void AddSelectionList()
        {
            // Several choices can be selected; with no choices the list is hidden.
            _selectList = new SurfaceListBox();
            _selectList.SetResourceReference(StyleProperty, "LijstListBox");
            _selectList.SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
            for (int i = 0; i < _choiceNum; i++)
            {
                SurfaceListBoxItem li = new SurfaceListBoxItem();
                li.Content = _choiceList[i];
                _selectList.Items.Add(li);
            }
            _selectList.SelectionChanged += ListSelectionChanged;
            _selectList.Name="Keuzelijst";
            _listItemGrid.Children.Add(_selectList);
            if (ItemToolbox.listScaler == 1.6)
            {
                _selectList.FontSize=ItemToolbox.scaleFactor*12;
                _selectList.Margin=ItemToolbox.calcMargin(8);
                Grid.SetColumn(_selectList, 1);
                Grid.SetRow(_selectList, 1);
            }
            else
            {
                _selectList.Margin = new Thickness(28, 104, 28, _propList.Count * 32 + 72);
                Panel.SetZIndex(_selectList, 67);
            }
            if (_choiceNum == 0)
            {
                _selectList.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region Events
        public void ListSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            checkInput();
        }
        private void ListTextChanged(object sender, TextChangedEventArgs args)
        {
            checkInput();
        }
        private void checkInput()
        {
            // Save is enabled only when every field has text and at least one choice is selected,
            // so a list with no choices never enables it. Cancel is enabled when any field has
            // text or any choice is selected; update is enabled on every change.
            bool i = true;
            bool j = false;
            for (int ic = 0; ic < _propNum; ic++)
            {
                if (ItemToolbox.iTextBox[ID, ic].Text == "")
                    i = false;
                else j = true;
            }
            if (_selectList.SelectedItems.Count == 0) i = false;
            _listEnterButton.IsEnabled = i;
            if (_selectList.SelectedItems.Count > 0) j = true;
            _listCancelButton.IsEnabled = j;
            if (ListUpdateButton!=null) ListUpdateButton.IsEnabled =true;
        }
        public void clearFields()
        {
            // Clearing the texts raises TextChanged, which reruns checkInput and disables the
            // buttons again.
            for (int j = 0; j < _propNum; j++)
            {
                ItemToolbox.iTextBox[ID, j].Text = "";
            }
            _selectList.SelectedItems.Clear();
        }
        private void ListCancelClick(object sender, RoutedEventArgs e)
        {
            clearFields();
        }
        private void ListEnterClick(object sender, RoutedEventArgs e)
        {
            string lPath = _config.GetDataPath(ID);
            // Each save appends one record to the data file. A
            // record holds each label with its indented value, then "Selectie:" with the indented
            // choices, then a line of ######## between blank lines.
            using (StreamWriter tw = new StreamWriter(lPath, true))
            {
                // The file is opened for appending, so each save adds one record and the file is
                // created when missing; the form is emptied afterwards.
                for (int j=0; j<_propNum; j++)
                {
                    tw.WriteLine(ItemToolbox.iLabel[ID, j].Content);
                    tw.WriteLine("  " + ItemToolbox.iTextBox[ID, j].Text);
                }
                tw.WriteLine("Selectie:");
                for (int j=0; j<_selectList.SelectedItems.Count; j++)
                {
                    var li = (SurfaceListBoxItem)_selectList.SelectedItems[j];
                    tw.WriteLine("  " + li.Content);
                }
                tw.WriteLine("");
                tw.WriteLine("########");
                tw.WriteLine("");
            }
            clearFields();
        }
        private void updateClick(object sender, RoutedEventArgs e)
        {
            // Copies fields 0 to 3 of the tile listed for the pressed tag, in that order, into the
            // four TagManager arrays and saves them, so that tile needs at least four fields.
            SurfaceButton bc = (SurfaceButton)e.Source;
            bc.IsEnabled=false;
            long tn = TagManager.tagDown;
            int i = TagManager.tagSVInr[tn];
            TagManager.tagNaam[tn] =  ItemToolbox.iTextBox[i, 0].Text;
            TagManager.tagBedrijf[tn] =  ItemToolbox.iTextBox[i, 1].Text;
            TagManager.tagMail[tn] =  ItemToolbox.iTextBox[i, 2].Text;
            TagManager.tagTel[tn] =  ItemToolbox.iTextBox[i, 3].Text;
            TagManager.saveTagData(i);
        }
        #endregion
        #endregion

        #region Quiz
        /// <summary>
        /// Quiz state: the correct answer text and the option borders with their text blocks.
        /// </summary>
        private string CorrectAnswer;
        private Border[] brdOption;
        private TextBlock[] tbOption;

        private UIElement makeQuizItem()
        {
            StackPanel sp= new StackPanel(){HorizontalAlignment=HorizontalAlignment.Center,VerticalAlignment=VerticalAlignment.Center, 
                Margin=ItemToolbox.calcMargin(4)};


            // The text content is split on '|' or '#': part 0 is the question and part 1 the
            // correct answer, which is also the first option. Options are built only with at least
            // four parts: "Q|A|B|C" gives question Q and options A, B and C, correct A, then
            // shuffled.
            string s= _config.GetTextContent(ID);

            string[] a = s.Split(new char[] { '|', '#' });
            if (a.Length > 1) CorrectAnswer = a[1];
            if (a.Length > 3)
            {
                SolidColorBrush b= new SolidColorBrush();
                b.Color=(Color)ColorConverter.ConvertFromString(ZentaTraToolbox.textFront);
                SolidColorBrush b1= new SolidColorBrush();
                b1.Color=(Color)ColorConverter.ConvertFromString("#10FFFFFF");

                TextBlock tb= new TextBlock();tb.Width=_itemWidth-40;tb.Foreground=b;
                tb.Padding=ItemToolbox.calcMargin(8,4,8,4);
                tb.FontSize=ZentaTraToolbox.textSize;tb.FontFamily=new FontFamily(ZentaTraToolbox.textFont);tb.TextWrapping=TextWrapping.Wrap;
                tb.IsHitTestVisible=false;
                if (a.Length>0) tb.Text=a[0];
                sp.Children.Add(tb);

                brdOption= new Border[a.Length-1];
                tbOption= new TextBlock[a.Length-1];
                for (int i=0; i<brdOption.Length; i++)
                {
                    brdOption[i]=new Border();
                    brdOption[i].BorderBrush=b;
                    brdOption[i].Background=b1;
                    brdOption[i].BorderThickness=ItemToolbox.calcMargin(1);
                    brdOption[i].CornerRadius=new CornerRadius(4*ItemToolbox.scaleFactor);
                    brdOption[i].Width=_itemWidth-40;
                    brdOption[i].Margin=ItemToolbox.calcMargin(2,2,2,2);
                    sp.Children.Add(brdOption[i]);
                    tbOption[i] = new TextBlock();tbOption[i].Foreground=b;
                    tbOption[i].Padding=ItemToolbox.calcMargin(8,4,8,4);
                    tbOption[i].FontSize=ZentaTraToolbox.textSize;tbOption[i].FontFamily=new FontFamily(ZentaTraToolbox.textFont);tbOption[i].TextWrapping=TextWrapping.Wrap;
                    tbOption[i].IsHitTestVisible=false;
                    tbOption[i].Text=a[i+1];
                    brdOption[i].Child=tbOption[i];
                }
                ShuffleAnswers();
            }

            return sp;
        }
        private void QuizBorderTouchDown(object sender, TouchEventArgs e)
        {
            Border b = (Border)e.Source;
            QuizBorderDown(b);
        }

        private void QuizBorderMouseDown(object sender, MouseButtonEventArgs e)
        {
            Border b = (Border)e.Source;
            QuizBorderDown(b);
        }

        void QuizBorderDown(Border wBorder)
        {
            // The chosen option is coloured one way when its text equals the correct answer and
            // another way otherwise; shuffling moves texts, not borders, so the comparison is by
            // text. The handlers are then removed from all options, so only the first answer
            // counts until ShuffleAnswers.
            SolidColorBrush br= new SolidColorBrush();
            TextBlock tb = (TextBlock)wBorder.Child;
            if (tb != null)
            {
                if (CorrectAnswer == tb.Text)
                {
                    br.Color = (Color)ColorConverter.ConvertFromString("#8080d040");
                }
                else
                {
                    br.Color = (Color)ColorConverter.ConvertFromString("#80ff2020");
                }
                wBorder.Background = br;
            }
            for (int i = 0; i < brdOption.Length; i++)
            {
                brdOption[i].TouchDown-=QuizBorderTouchDown;
                brdOption[i].MouseDown-=QuizBorderMouseDown;
            }
        }
        public void ShuffleAnswers()
        {
            // Backgrounds reset and handlers are re-attached, each removed first so it is never
            // attached twice; then 20 random swaps of option texts mix the order, and a swap may
            // hit the same option.
            for (int i = 0; i < brdOption.Length; i++)
            {
                SolidColorBrush b1= new SolidColorBrush();
                b1.Color = (Color)ColorConverter.ConvertFromString("#20FFFFFF");
                brdOption[i].Background = b1;
                brdOption[i].TouchDown-=QuizBorderTouchDown;
                brdOption[i].MouseDown-=QuizBorderMouseDown;
                brdOption[i].TouchDown+=QuizBorderTouchDown;
                brdOption[i].MouseDown+=QuizBorderMouseDown;
            }

            for(int i=0; i<20 ; i++)
            {
                int a = MainControl.randGen.Next(0, tbOption.Length);
                int b= MainControl.randGen.Next(0, tbOption.Length);
                string s;
                s=tbOption[a].Text;
                tbOption[a].Text=tbOption[b].Text;
                tbOption[b].Text=s;                
            }
        }
        #endregion

        #region Web init
        private void InitWebItem()
        {
            // Web tiles hide the background outside total-image mode and build only the buttons
            // and tile picture here.
            if (!_isTotaal)
                BackView.Visibility=Visibility.Collapsed;


            CloseButton = addCloseButton(ItemGrid,false);
            SizeButton = addSizeButton(ItemGrid,false);
            TileView = addTileView(ItemGrid,_biPlaatje, _hAlign, _vAlign,false);
            OpenButton=addOpenButton(ItemGrid,false);
        }
        #endregion

        #region Text
        /// <summary>
        /// Text controls created by MakeTextObject and filled by AddTextContent.
        /// </summary>
        public TextBlock TextCont;
        public Xceed.Wpf.Toolkit.RichTextBox RichTextCont;

        void AddText()
        {
            // With text configured, "render" mode builds a framed Viewbox at the bottom of the
            // tile holding a quiz, plain or rich text, optionally in a scroll viewer; otherwise
            // the text is a picture loaded from the text file path. Both start collapsed, and the
            // info buttons are added for either.
            TextObject = null;
            if (_config.GetHasText(ID))
            {
                if (_config.GetTextType == "render" && !IsImageText())
                {
                    TextView= new Viewbox()
                    {
                        VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                        Margin = ItemToolbox.calcMargin(10, 0, 10, 40),
                        Opacity = 0.7,
                        Visibility = Visibility.Collapsed
                    };
                    ItemGrid.Children.Add(TextView);
                    Panel.SetZIndex(TextView, 21);

                    var brd = new SolidColorBrush()
                    {
                        Color=(Color)ColorConverter.ConvertFromString(_config.TextBorderColor)
                    };
                    var zbr = new SolidColorBrush()
                    {
                        Color=(Color)ColorConverter.ConvertFromString(ZentaTraToolbox.textBack)
                    };

                    Border bdr= new Border(){BorderBrush=brd, Background=zbr,
                        BorderThickness=ItemToolbox.calcMargin(_config.TextBorderWidth),
                        CornerRadius=new CornerRadius(6*ItemToolbox.scaleFactor)};
                    TextView.Child=bdr;

                    if (_biPlaatje==null) _biPlaatje=ItemToolbox.LoadBitmapImage("", true);
                    double w=_biPlaatje.Width;
                    double h=_biPlaatje.Height;
                    // The same 320×240 area normalisation, here without scaleFactor.
                    double zf = Math.Sqrt((320*240)/(w*h));
                    _itemWidth=w*zf;

                    if (ItemType=="quiz")
                    {
                        UIElement wText = makeQuizItem();
                        bdr.Child=wText;
                        TextContainer=wText as TextBlock;
                    }
                    else
                    {
                        UIElement wText = MakeTextObject();
                        TextContainer=wText as TextBlock;
                        if (ItemToolbox.scrollableText)
                        {
                            // Scrollable text is limited to half the item height minus 20.
                            double m = h*zf*.5-20;
                            SurfaceScrollViewer s= new SurfaceScrollViewer(){VerticalScrollBarVisibility=ScrollBarVisibility.Hidden, HorizontalScrollBarVisibility=ScrollBarVisibility.Hidden};
                            bdr.Child=s;
                            s.Width=_itemWidth-20;
                            s.MaxHeight=m;
                            s.Content=wText;
                        }
                        else
                        {
                            bdr.Child=wText;
                        }
                    }
                    TextObject=TextView;
                }
                else
                {
                    string fp = _config.GetTextFilePath(ID);
                    var iTextPlaatje = new Image(){Source=ItemToolbox.LoadBitmapImage(fp), Name="XX" + _txtID, Opacity=0.9,
                        Visibility=Visibility.Collapsed, Stretch=System.Windows.Media.Stretch.Uniform, 
                        HorizontalAlignment=System.Windows.HorizontalAlignment.Center, 
                        VerticalAlignment=System.Windows.VerticalAlignment.Bottom, 
                        Margin=ItemToolbox.calcMargin(0, -40, 0, 40)};
                    ItemGrid.Children.Add(iTextPlaatje);
                    Panel.SetZIndex(iTextPlaatje, 21);
                    TextObject=iTextPlaatje;
                }
                InfoButton=addInfoButton(ItemGrid,CheckType("doc"));
                InfoCloseButton=addInfoCloseButton(ItemGrid,CheckType("doc"));
            }
        }
        private bool IsImageText()
        {
            // True only when the text content names a .jpg or .png file that exists in ContentDir;
            // such text is shown as a picture instead of being rendered.
            bool res=false;
            string s= _config.GetTextContent(ID);
            if (s.ToLower().EndsWith(".jpg") || s.ToLower().EndsWith(".png"))
                if(File.Exists(Path.Combine(_config.ContentDir, s))) res=true;
            return res;
        }

        private UIElement MakeTextObject()
        {
            // Content containing "rtf" anywhere becomes a read-only Xceed RichTextBox with an
            // RtfFormatter; anything else becomes a wrapping TextBlock at 0.75 of the configured
            // font size times scaleFactor, with alignment codes R, C and J or their full names.
            UIElement wResult;
            string s=  _config.GetTextContent(ID);
            var b1 = new SolidColorBrush();
            b1.Color=(Color)ColorConverter.ConvertFromString(ZentaTraToolbox.textFront);
            if (s.Contains("rtf"))
            {
                RichTextCont = new Xceed.Wpf.Toolkit.RichTextBox() { Width = _itemWidth - 20, 
                    Foreground = b1,
                    Background=Brushes.Transparent,
                    BorderBrush=Brushes.Transparent,
                Padding=ItemToolbox.calcMargin(8,4,8,4),
                    IsHitTestVisible=false};
                var formatter = new RtfFormatter();
                RichTextCont.TextFormatter = formatter;

                wResult = RichTextCont;
            }
            else
            {
                TextCont = new TextBlock()
                {
                    Width = _itemWidth - 20,
                    Foreground = b1,
                    Padding=ItemToolbox.calcMargin(8,4,8,4),
                    FontSize = _config.GetFontSize(ID)*0.75*ItemToolbox.scaleFactor,
                    FontFamily = new FontFamily(ZentaTraToolbox.textFont),
                    FontWeight = ZentaTraToolbox.GetFontWeight(ZentaTraToolbox.textFontWeight),
                    TextWrapping = TextWrapping.Wrap,
                    IsHitTestVisible=false
                };

                string ta=_config.TextAlignment;
                if (ta == "Right" || ta == "R") TextCont.TextAlignment = TextAlignment.Right;
                else if (ta == "Center" || ta == "C") TextCont.TextAlignment = TextAlignment.Center;
                else if (ta == "Justify" || ta == "J") TextCont.TextAlignment = TextAlignment.Justify;
                wResult = TextCont;
            }
            AddTextContent();

            return wResult;
        }

        public void AddTextContent()
        {
            // Translated text is split on '#' or '$' into runs; a run containing ']' treats
            // everything up to the first ']' as options: 's' makes it 0.7 times smaller, 'i'
            // italic and 'b' bold. "Plain#[b]Bold$[is]small" gives a plain run, a bold run and a
            // small italic run.
            String s = _config.GetTranslatedTextContent(ID);

            if (s=="") return; // is het wel een string?
            if (s.Contains("rtf"))
            {
                RichTextCont.Text = s;
            }
            else
            {
                String[] lines = s.Split(new char[] { '#','$' });
                if (lines.Length==1)
                {
                    TextCont.Text=s;
                }
                else
                {
                    TextCont.Text="";
                    for (int i=0; i<lines.Length; i++)
                    {
                        if (lines[i].Contains("]"))
                        {
                            int p=lines[i].IndexOf("]");
                            Run r= new Run(lines[i].Substring(p+1));
                            var op= lines[i].Substring(0,p+1);
                            if (op.Contains("s"))
                            {
                                r.FontSize=TextCont.FontSize*0.7;
                            }
                            if (op.Contains("i"))
                            {
                                if (op.Contains("b")) TextCont.Inlines.Add(new Italic(new Bold(r)));
                                else TextCont.Inlines.Add(new Italic(r));
                            }
                            else
                            {
                                if (op.Contains("b")) TextCont.Inlines.Add(new Bold(r));
                                else TextCont.Inlines.Add(r);
                            }
                        }
                        else 
                        {
                            TextCont.Inlines.Add(new Run(lines[i]));
                        }
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Standalone notifying holder: ImageFullPath raises PropertyChanged only when the new
        /// value differs from the stored one.
        /// </summary>
        public class MyClass : INotifyPropertyChanged
        {
            private string imageFullPath;

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs e)
            {
                // The handler is copied to a local first so an unsubscribe between the null check
                // and the call cannot leave it null.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, e);
            }

            protected void OnPropertyChanged(string propertyName)
            {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }

            public string ImageFullPath
            {
                get { return imageFullPath; }
                set
                {
                    if (value != imageFullPath)
                    {
                        imageFullPath = value;
                        OnPropertyChanged("ImageFullPath");
                    }
                }
            }
        }
    }
}
