/*
 * An Image control that plays animated GIFs by building every frame as a full bitmap ahead of time
 * and stepping through them with a looping Int32Animation on FrameIndex. Setting Source goes
 * through OnSourceChanged, which stops any running animation. A plain image is then passed
 * straight to the base Image. A multi-frame GIF is decoded, each frame is composed with
 * GetFrameInfo and MakeFrame, and the animation starts. Each FrameIndex change then swaps the base
 * Source to the matching composed frame, with IsAnimationWorking and ConvertedFrames as the state
 * shared between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace BlitzFramework.Controls
{
    public class AnimatedImage : Image
    {
        /// <summary>
        /// The numeric values match the GIF disposal codes read from frame metadata, which are cast
        /// directly to this enum. Only Combine (1, do not dispose) makes MakeFrame build the next
        /// frame on top of this one.
        /// </summary>
        private enum FrameDisposalMethod
        {
            Replace = 0,
            Combine = 1,
            RestoreBackground = 2,
            RestorePrevious = 3
        }

        /// <summary>
        /// Timing, disposal and placement of one frame within the full image, filled in by
        /// GetFrameInfo. Rect gives the area where MakeFrame draws the raw frame.
        /// </summary>
        private class FrameInfo
        {
            public TimeSpan Delay { get; set; }
            public FrameDisposalMethod DisposalMethod { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double Left { get; set; }
            public double Top { get; set; }
            public Rect Rect { get { return new Rect(Left, Top, Width, Height); } }
        }

        /// <summary>
        /// The animation drives this property, and its change callback swaps the displayed frame.
        /// The default 0 is the first frame.
        /// </summary>
        public static readonly DependencyProperty FrameIndexProperty = DependencyProperty.Register("FrameIndex",
                                                                                                   typeof(int),
                                                                                                   typeof(AnimatedImage),
                                                                                                   new UIPropertyMetadata(0, ChangingFrameIndex));

        /// <summary>
        /// Callers of this class see this property in place of the base Image.Source, while the
        /// base property holds what is actually drawn. A change runs OnSourceChanged and triggers a
        /// new measure and render.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source",
                                                                                               typeof(ImageSource),
                                                                                               typeof(AnimatedImage),
                                                                                               new FrameworkPropertyMetadata(null,
                                                                                                   FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                   OnSourceChanged));

        public int FrameIndex
        {
            get { return (int)GetValue(FrameIndexProperty); }
            set { SetValue(FrameIndexProperty, value); }
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Any earlier animation is stopped first, so replacing an animated GIF with a still image
        /// leaves no timer writing old frames. Anything that is not a BitmapImage, and any
        /// BitmapImage that is not a multi-frame GIF, is shown unchanged.
        /// </summary>
        protected virtual void OnSourceChanged(DependencyPropertyChangedEventArgs aEventArgs)
        {
            ClearAnimation();

            var bmp = aEventArgs.NewValue as BitmapImage;

            if (bmp == null)
            {
                base.Source = aEventArgs.NewValue as ImageSource;
                return;
            }

            if (!IsAnimatedGifImage(bmp))
            {
                base.Source = bmp;
                return;
            }

            PrepareAnimation(bmp);
        }

        /// <summary>
        /// State of the running animation. ConvertedFrames holds the composed frames in the order
        /// FrameIndex selects them.
        /// </summary>
        private Int32Animation Animation { get; set; }
        private GifBitmapDecoder Decoder { get; set; }
        private bool IsAnimationWorking { get; set; }
        private List<BitmapSource> ConvertedFrames { get; set; }

        /// <summary>
        /// Passing null to BeginAnimation removes the running animation from FrameIndex. Clearing
        /// IsAnimationWorking makes later index changes be ignored.
        /// </summary>
        private void ClearAnimation()
        {
            if (Animation != null)
                BeginAnimation(FrameIndexProperty, null);

            IsAnimationWorking = false;
            Animation = null;
            Decoder = null;
        }

        /// <summary>
        /// The pick moves to any frame at least as wide and as tall as the current pick, so among
        /// equal sizes the later frame wins. Frames of 10x10, 20x20 and 15x30 yield 20x20, because
        /// 15x30 is narrower.
        /// </summary>
        private BitmapFrame GetHighestBitmapFrame(IEnumerable<BitmapFrame> bitmapFrames)
        {
            BitmapFrame highestBitmapFrame = bitmapFrames.First();
            foreach (BitmapFrame bitmapFrame in bitmapFrames)
            {
                if (highestBitmapFrame.PixelWidth <= bitmapFrame.PixelWidth && highestBitmapFrame.PixelHeight <= bitmapFrame.PixelHeight)
                    highestBitmapFrame = bitmapFrame;
            }
            return highestBitmapFrame;
        }

        /// <summary>
        /// The GIF is decoded again from the same URI or stream. ConvertedFrames is then built in
        /// order, with each frame composed on top of the previous composed frame, so partial frames
        /// become complete pictures.
        /// </summary>
        private void PrepareAnimation(BitmapImage aBitmapImage)
        {
            if (aBitmapImage.UriSource != null)
            {
                Decoder = new GifBitmapDecoder(aBitmapImage.UriSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            }
            else
            {
                // The BitmapImage may already have read the stream, so it is rewound before
                // decoding.
                aBitmapImage.StreamSource.Position = 0;

                Decoder = new GifBitmapDecoder(aBitmapImage.StreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            }

            if (Decoder != null && Decoder.Frames.Count > 1)
            {
                ConvertedFrames = new List<BitmapSource>();

                TimeSpan totalDelay = TimeSpan.Zero;

                BitmapFrame highestQuality = GetHighestBitmapFrame(Decoder.Frames);

                BitmapSource previousFrame = null;
                FrameInfo previousInfo = null;

                for (int i = 0; i < Decoder.Frames.Count; i++)
                {
                    BitmapFrame frame = Decoder.Frames[i];
                    FrameInfo frameInfo = GetFrameInfo(frame);

                    // Passing the previous composed frame and its info lets MakeFrame apply the
                    // previous frame's disposal.
                    BitmapSource master = MakeFrame(highestQuality,
                        frame,
                        frameInfo,
                        previousFrame, previousInfo);

                    ConvertedFrames.Add(master);
                    totalDelay += frameInfo.Delay;

                    previousFrame = master;
                    previousInfo = frameInfo;
                }
            }

            // The index runs from the first to the last frame over Count / 10 seconds, which is
            // 100 ms per frame regardless of the GIF's own delays. For 25 frames that is 2 whole
            // seconds plus (2.5 - 2) * 1000 = 500 ms, so 2.5 s, repeated forever.
            Animation = new Int32Animation(0, Decoder.Frames.Count - 1,
                new Duration(new TimeSpan(0, 0, 0, Decoder.Frames.Count / 10,
                                          (int)((Decoder.Frames.Count / 10.0 - Decoder.Frames.Count / 10) * 1000))))
            {
                RepeatBehavior = RepeatBehavior.Forever
            };

            // Shows the first frame at once, before the animation's first tick.
            base.Source = ConvertedFrames[0];

            BeginAnimation(FrameIndexProperty, Animation);

            // This is set only after BeginAnimation, so ChangingFrameIndex ignores any FrameIndex
            // change raised while starting, and frame 0 set above stays on screen.
            IsAnimationWorking = true;
        }

        /// <summary>
        /// A URI source is checked with BitmapDecoder.Create and counts only if it decodes as a GIF
        /// with more than one frame. A stream source is tried as a GIF from its start, where any
        /// exception means it is not animated, and its original position is restored afterwards.
        /// With neither source the result is false.
        /// </summary>
        private bool IsAnimatedGifImage(BitmapImage aBitmapImage)
        {
            var result = false;


            if (aBitmapImage.UriSource != null)
            {
                var bitmapDecoder = BitmapDecoder.Create(aBitmapImage.UriSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

                result = bitmapDecoder is GifBitmapDecoder && bitmapDecoder.Frames.Count > 1;
            }
            else if (aBitmapImage.StreamSource != null)
            {
                try
                {
                    var position = aBitmapImage.StreamSource.Position;
                    aBitmapImage.StreamSource.Position = 0;
                    var gifDecoder = new GifBitmapDecoder(aBitmapImage.StreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

                    result = gifDecoder.Frames.Count > 1;
                    aBitmapImage.StreamSource.Position = position;
                }
                catch
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs on each animation tick. The index comes straight from the animation, which keeps it
        /// within 0 to Count - 1.
        /// </summary>
        private static void ChangingFrameIndex(DependencyObject aObject, DependencyPropertyChangedEventArgs aEventArgs)
        {
            var animatedImage = aObject as AnimatedImage;

            if (animatedImage == null || !animatedImage.IsAnimationWorking)
                return;

            var newFrameIndex = (int)aEventArgs.NewValue;
            ((Image)animatedImage).Source = animatedImage.ConvertedFrames[newFrameIndex];
            animatedImage.InvalidateVisual();
        }

        private static void OnSourceChanged(DependencyObject aObject, DependencyPropertyChangedEventArgs aEventArgs)
        {
            ((AnimatedImage)aObject).OnSourceChanged(aEventArgs);
        }

        /// <summary>
        /// Returns null when the metadata lacks the query or holds null for it; otherwise the value
        /// is unboxed as T.
        /// </summary>
        private static T? GetQueryOrNull<T>(BitmapMetadata metadata, string query) where T : struct
        {
            if (metadata.ContainsQuery(query))
            {
                object queryValue = metadata.GetQuery(query);
                if (queryValue != null)
                    return (T)queryValue;
            }

            return null;
        }

        /// <summary>
        /// Draws onto a transparent canvas sized to the largest frame and using its DPI, so every
        /// composed frame has the same size.
        /// </summary>
        private static BitmapSource MakeFrame(BitmapSource fullImage, BitmapSource rawFrame, FrameInfo frameInfo, BitmapSource previousFrame, FrameInfo previousFrameInfo)
        {
            var targetVisual = new DrawingVisual();
            using (var targetContext = targetVisual.RenderOpen())
            {
                // The previous composed frame is kept as background only when its disposal is
                // Combine. For any other disposal this frame starts on an empty canvas.
                if (previousFrameInfo != null)
                {
                    if (previousFrame != null)
                    {
                        if (previousFrameInfo.DisposalMethod == FrameDisposalMethod.Combine)
                        {
                            var rect = new Rect(0, 0, previousFrame.PixelWidth, previousFrame.PixelHeight);
                            targetContext.DrawImage(previousFrame, rect);
                        }
                    }
                }
                // The raw frame is drawn at its own offset and size from the metadata, so it
                // covers only that area.
                targetContext.DrawImage(rawFrame, frameInfo.Rect);
            }

            var target = new RenderTargetBitmap(fullImage.PixelWidth, fullImage.PixelHeight,
                                                fullImage.DpiX, fullImage.DpiY, PixelFormats.Pbgra32);

            target.Render(targetVisual);

            return target;
        }

        /// <summary>
        /// Defaults are a 100 ms delay, Replace disposal, and the frame's own pixel size placed at
        /// the origin. Each metadata value found overrides its default.
        /// </summary>
        private static FrameInfo GetFrameInfo(BitmapFrame frame)
        {
            var frameInfo = new FrameInfo
            {
                Delay = TimeSpan.FromMilliseconds(100),
                DisposalMethod = FrameDisposalMethod.Replace,
                Width = frame.PixelWidth,
                Height = frame.PixelHeight,
                Left = 0,
                Top = 0
            };

            // A NotSupportedException from metadata access keeps the defaults plus any values
            // already read.
            try
            {
                var metadata = frame.Metadata as BitmapMetadata;
                if (metadata != null)
                {
                    // GIF delays are stored in hundredths of a second, so a stored 5 becomes 50
                    // ms.
                    ushort? delay = GetQueryOrNull<ushort>(metadata, "/grctlext/Delay");
                    if (delay != null)
                        frameInfo.Delay = TimeSpan.FromMilliseconds(10 * (int)delay);

                    byte? disposal = GetQueryOrNull<byte>(metadata, "/grctlext/Disposal");
                    if (disposal != null)
                        frameInfo.DisposalMethod = (FrameDisposalMethod)disposal;

                    ushort? width = GetQueryOrNull<ushort>(metadata, "/imgdesc/Width");
                    if (width != null)
                        frameInfo.Width = (int)width;

                    ushort? height = GetQueryOrNull<ushort>(metadata, "/imgdesc/Height");
                    if (height != null)
                        frameInfo.Height = (int)height;

                    ushort? left = GetQueryOrNull<ushort>(metadata, "/imgdesc/Left");
                    if (left != null)
                        frameInfo.Left = (int)left;

                    ushort? top = GetQueryOrNull<ushort>(metadata, "/imgdesc/Top");
                    if (top != null)
                        frameInfo.Top = (int)top;
                }
            }
            catch (NotSupportedException)
            {
            }

            return frameInfo;
        }
    }
}
