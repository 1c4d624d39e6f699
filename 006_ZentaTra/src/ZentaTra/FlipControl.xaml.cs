namespace ZentaTra
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Control that can flip around
    /// </summary>
    public partial class FlipControl : UserControl
    {
        /// <summary>
        /// Animation of flipping around
        /// </summary>
        private Storyboard animation;

        /// <summary>
        /// Whether or not control is has been front to back
        /// </summary>
        private bool flipped = false;

        /// <summary>
        /// Initializes a new instance of the FlipControl class.
        /// </summary>
        public FlipControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets ID of control
        /// </summary>
        public int ID { get; set; }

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
                    // Each FrontSide assignment adds another handler. Turning hit testing off on
                    // the front visual starts a flip, and FlipAnimationCompleted turns it back on;
                    // setting it true never flips.
                    item.IsHitTestVisibleChanged += (sender, e) =>
                        {
                            if (!item.IsHitTestVisible)
                            {
                                this.Flip();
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
            }
        }

        /// <summary>
        /// Flips the control to its other side
        /// </summary>
        public void Flip()
        {
            // The storyboard is chosen from flipped before it is toggled below.
            if (!this.flipped)
            {
                this.animation = this.Resources["StoryFlip"] as Storyboard;
            }
            else
            {
                this.animation = this.Resources["StoryFlipBack"] as Storyboard;
            }

            if (this.animation != null)
            {
                this.animation.Begin();
                // This adds another Completed handler on each flip, alongside the one in XAML; the
                // handler only sets IsHitTestVisible to true, so extra runs have the same effect.
                this.animation.Completed += this.FlipAnimationCompleted;

                // Toggled when the animation starts, not when it ends, so a Flip during an
                // animation picks the reverse storyboard.
                this.flipped = !this.flipped;
            }
        }

        /// <summary>
        /// Called when the flip animation has completed
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        public void FlipAnimationCompleted(object sender, EventArgs e)
        {
            // Side1.Visual must be a UIElement here, or the cast throws. Hit testing is restored
            // after either direction of flip.
            UIElement item = (UIElement)this.Side1.Visual;
            item.IsHitTestVisible = true;
        }
    }
}
