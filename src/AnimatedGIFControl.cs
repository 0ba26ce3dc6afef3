/*
 * Plays the waiting GIF inside an Image by swapping Source through its frames every 100 ms on a
 * DispatcherTimer. The constructor decodes all frames and shows the first. ShowAndStartAnimate and
 * HideAndStopAnimate pair visibility with the timer, while StopAnimate freezes the current frame
 * in place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Image that plays the frames of the waiting GIF (Resources/gif_attente.gif).
    /// </summary>
    public class AnimatedGIFControl : Image
    {
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        private readonly BitmapFrame[] frames;
        private int frameIndex;

        public AnimatedGIFControl()
        {
            // OnLoad caching reads the whole file now.
            GifBitmapDecoder decoder = new GifBitmapDecoder(new Uri("pack://application:,,,/Product_Configuration_Tool;component/Resources/gif_attente.gif"), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            frames = new BitmapFrame[decoder.Frames.Count];
            decoder.Frames.CopyTo(frames, 0);
            Source = frames[0];
            timer.Tick += (sender, e) =>
            {
                // Wraps after the last frame: with 4 frames the index runs 1, 2, 3, 0.
                frameIndex = (frameIndex + 1) % frames.Length;
                Source = frames[frameIndex];
            };
        }

        public void ShowAndStartAnimate()
        {
            Visibility = Visibility.Visible;
            timer.Start();
        }

        public void HideAndStopAnimate()
        {
            Visibility = Visibility.Hidden;
            timer.Stop();
        }

        public void StopAnimate()
        {
            timer.Stop();
        }
    }
}
