/*
 * Wraps one media item for playback and display, holding lazily loaded bitmaps for the picture,
 * still and background still, and a WPF MediaPlayer for films. The expected order is PreparePlay,
 * which creates a fresh player only when the file exists, then Register for each video Image, then
 * Start, which opens the file. The MediaOpened handler shows the registered images and starts
 * playback, and MediaEnded runs the end callback once. Reset and Dispose drop the registered
 * images, and Dispose also stops and drops the player.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obraro
{
  public class MediaStore
  {
    DefMediaItem _def;
    string _bestandFilePad;
    public bool IsGestart { get; private set; }
    public bool IsOpened { get; private set; }
    public bool IsPause { get; private set; }
    public string Tekst { get; private set; }
    private BitmapImage _bmpStill = null;
    private BitmapImage _bmpAchtergrondStill = null;
    private BitmapImage _bmpPlaatje = null;
    private MediaPlayer _player = null;
    private Action _callBackMovieEnded = null;
    /// <summary>
    /// Images showing this item's video; Start hides them and the MediaOpened handler makes them
    /// visible again.
    /// </summary>
    private List<Image> _videoImages = new List<Image>();

    public MediaStore(DefMediaItem def)
    {
      _def = def;
      _bestandFilePad = def.BestandFilePad;
      Tekst = def.Tekst;
    }

    public void Reset()
    {
      _videoImages.Clear();
    }

    public void Dispose()
    {
      _bmpStill = null;
      _bmpAchtergrondStill = null;
      _bmpPlaatje = null;
      if (_player != null)
      {
        _player.Stop();
        _player = null;
      }
      _videoImages.Clear();
    }

    public bool HasMovie { get { return _def.SoortIsFilm; } }
    public bool HasText { get { return !string.IsNullOrEmpty(Tekst); } }

    /// <summary>
    /// Clears every flag, the registered images and any previous player, so each play begins from a
    /// clean state. If the file does not exist, _player stays null and the player calls in Start,
    /// Play, Pause and Stop are skipped.
    /// </summary>
    public void PreparePlay()
    {
      this.IsGestart = false;
      this.IsPause = false;
      this.IsOpened = false;
      _videoImages.Clear();
      if (_player != null)
      {
        _player.Stop();
        _player = null;
      }
      if (ObraroFile.Exists(_bestandFilePad))
      {
        _player = new MediaPlayer();
        _player.MediaEnded += _player_MediaEnded;
        _player.MediaOpened += _player_MediaOpened;
      }
    }

    /// <summary>
    /// Playback begins only here, after opening completes, so the images appear just as the video
    /// starts.
    /// </summary>
    private void _player_MediaOpened(object sender, EventArgs e)
    {
      this.IsOpened = true;
      foreach(var item in _videoImages)
      {
        item.Visibility = System.Windows.Visibility.Visible;
      }
      if (_player != null)
      {
        _player.Play();
      }
    }

    private void _player_MediaEnded(object sender, EventArgs e)
    {
      this.IsGestart = false;
      this.IsPause = false;
      // The callback is cleared after use, so one Start leads to at most one call even if
      // MediaEnded fires again.
      if(_callBackMovieEnded != null)
      {
        _callBackMovieEnded();
        _callBackMovieEnded = null;
      }
    }

    /// <summary>
    /// The file path must be absolute, because Uri with UriKind.Absolute throws on a relative one.
    /// MediaPlayer.Open returns before the media is loaded, and play starts in the MediaOpened
    /// handler.
    /// </summary>
    public void Start(Action movieEnded)
    {
      IsGestart = true;
      this.IsPause = false;
      foreach (var item in _videoImages)
      {
        item.Visibility = System.Windows.Visibility.Hidden;
      }
      if (_player != null)
      {
        _callBackMovieEnded = movieEnded;
        _player.Open(new Uri(_bestandFilePad, UriKind.Absolute));
      }
    }

    /// <summary>
    /// Pause can set IsPause on a store that was never started, so this property also requires
    /// IsGestart.
    /// </summary>
    public bool IsPauze { get { return this.IsGestart && this.IsPause; } }

    /// <summary>
    /// Toggles on the IsPause flag rather than on the player's own state.
    /// </summary>
    public void PlayOrPause()
    {
      if (_player != null)
      {
        if (this.IsPause)
        {
          _player.Play();
          this.IsPause = false;
        }
        else
        {
          _player.Pause();
          this.IsPause = true;
        }
      }
    }

    public void Play()
    {
      if (_player != null)
      {
        if (this.IsPause)
        {
          _player.Play();
          this.IsPause = false;
        }
      }
    }

    public void Pause()
    {
      if (_player != null)
      {
        if (!this.IsPause)
        {
          _player.Pause();
          this.IsPause = true;
        }
      }
    }

    public void Stop()
    {
      if (_player != null)
      {
        IsGestart = false;
        this.IsPause = false;
        _player.Stop();
      }
    }

    /// <summary>
    /// Call after PreparePlay, because the drawing is bound to whichever player exists at this
    /// moment.
    /// </summary>
    public void Register(Image videoImage, VideoDrawing videoDrawing)
    {
      _videoImages.Add(videoImage);
      if (videoDrawing != null)
      {
        videoDrawing.Player = _player;
        videoImage.UpdateLayout();
      }
    }

    public BitmapImage Plaatje
    {
      get
      {
        // Films never load a picture here. If loading yields null, the next access tries again,
        // because the cache test is on null.
        if (_bmpPlaatje == null && !_def.SoortIsFilm)
        {
          _bmpPlaatje = Lib.Images.LeesBitmapImage(_def.BestandFilePad);
        }
        return _bmpPlaatje;
      }
    }

    public string ItemGeluidCode
    {
      get
      {
        return _def.GeluidCode;
      }
    }

    public BitmapImage Still
    {
      get
      {
        if (_bmpStill == null)
        {
          _bmpStill = Lib.Images.LeesBitmapImage(_def.StillFilePad, -1);
        }
        return _bmpStill;
      }
    }

    public BitmapImage AchtergrondStill
    {
      get
      {
        if (_bmpAchtergrondStill == null)
        {
          _bmpAchtergrondStill = Lib.Images.LeesBitmapImage(_def.AchtergrondStillFilePad, -1);
        }
        return _bmpAchtergrondStill;
      }
    }

    public string Naam { get { return _def.Naam; } }
  }
}
