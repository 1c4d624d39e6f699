namespace ZentaTra
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Microsoft.Surface.Presentation.Controls;

    /// <summary>
    /// Control that can flip around
    /// </summary>
    public partial class FlipItem : ScatterViewItem
    {
        /// <summary>
        /// Whether or not control is has been front to back
        /// </summary>
        private bool flipped = false;

        /// <summary>
        /// Initializes a new instance of the FlipItem class.
        /// </summary>
        public FlipItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets whether or not control is has been front to back
        /// </summary>
        public bool Flipped
        {
            get
            {
                return this.flipped;
            }

            set
            {
                this.flipped = value;
            }
        }

        /// <summary>
        /// Gets or sets the visual on the front side
        /// </summary>
        public Visual FrontSide
        {
            get
            {
                return this.Side1.Visual;
            }

            set
            {
                this.Side1.Visual = value;
                UIElement item = this.Side1.Visual as UIElement;
                if (item != null)
                {
                    // Hovering onto the front flips to the back, and leaving the back (see
                    // BackSide) flips to the front. These start the storyboards directly and never
                    // change flipped, so a later Flip() may replay the direction the hover already
                    // showed.
                    item.MouseEnter += (sender, e) =>
                        {
                            Storyboard animation;
                            animation = this.Resources["StoryFlip"] as Storyboard;
                            if (animation != null)
                            {
                                animation.Begin();
                            } 
                        };
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual on the back side
        /// </summary>
        public Visual BackSide
        {
            get
            {
                return this.Side2.Visual;
            }

            set
            {
                this.Side2.Visual = value;
                UIElement item = this.Side2.Visual as UIElement;
                if (item != null)
                {
                    // Each BackSide assignment adds another handler to the new visual.
                    item.MouseLeave += (sender, e) =>
                    {
                        Storyboard animation;
                        animation = this.Resources["StoryFlipBack"] as Storyboard;
                        if (animation != null)
                        {
                            animation.Begin();
                        } 
                    };
                }
            }
        }

        /// <summary>
        /// Flips the item to its other side
        /// </summary>
        public void Flip()
        {
            // The storyboard is chosen from flipped, which hover flips do not update.
            Storyboard animation;
            if (!this.flipped)
            {
                animation = this.Resources["StoryFlip"] as Storyboard;
            }
            else
            {
                animation = this.Resources["StoryFlipBack"] as Storyboard;
            }

            if (animation != null)
            {
                animation.Begin();
                // Toggled when the animation starts, not when it finishes.
                this.flipped = !this.flipped;
            }
        }
    }
}
