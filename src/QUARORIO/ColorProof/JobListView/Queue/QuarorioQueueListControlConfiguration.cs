/*
 * A plain settable store of layout sizes for one queue list element: height, element width, four
 * margins and the progress bar height. QuarorioQueuePreviewPicture.Draw subtracts the margins, the
 * progress bar height and a fixed 9 pixels from ElementWidth and Height to get the area the
 * preview image may fill.
 */
namespace QUARORIO.ColorProof.JobListView.Queue
{
    #region Class: QuarorioQueueListControlConfiguration

    public class QuarorioQueueListControlConfiguration : IQueueListControlConfiguration
    {
        private int _height;

		private int _elementWidth;
        private int _spaceUp;
        private int _spaceDown;
        private int _spaceLeft;
        private int _spaceRight;
        /// <summary>
        /// This is space below the preview. Draw subtracts it from Height together with SpaceUp and
        /// SpaceDown, so it shrinks only the image height.
        /// </summary>
        private int _progressbarHeight;

        public int ProgressbarHeight
        {
            get { return _progressbarHeight; }
            set { _progressbarHeight = value; }
        }

        public int SpaceUp
        {
            get { return _spaceUp; }
            set { _spaceUp = value; }
        }

        public int SpaceDown
        {
            get { return _spaceDown; }
            set { _spaceDown = value; }
        }

        public int SpaceLeft
        {
            get { return _spaceLeft; }
            set { _spaceLeft = value; }
        }

        public int SpaceRight
        {
            get { return _spaceRight; }
            set { _spaceRight = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

		public int ElementWidth
		{
			get { return _elementWidth; }
			set { _elementWidth = value; }
		}
	}

	#endregion
}
