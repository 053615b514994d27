/*
 * Carries the data for a command run, a sender ID and an item ID plus a settable Canceled flag,
 * and describes a command's UI state as enabled, checked, visible and extra-settings values. Both
 * types are plain mutable holders with no logic of their own.
 */
using System;
using QUARORIO.CP.Proxy;

namespace QUARORIO.CP
{
	public class ExecuteCommandArgs:EventArgs
	{
      	private bool _canceled;

		private string _senderID = string.Empty;
        private string _itemID = string.Empty;

        /// <summary>
        /// Both IDs are overwritten here, so the empty-string initialisers never show after
        /// construction; a null argument is stored as null.
        /// </summary>
        public ExecuteCommandArgs(string senderID, string itemID)
		{
			_senderID=senderID;
            _itemID = itemID;
		}

		public string SenderID
		{
			get {return _senderID;}
			set {_senderID=value;}
		}

        public string ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        public bool Canceled
        {
            get { return _canceled; }
            set { _canceled = value; }
        }
    }

	/// <summary>
    /// Describes the UI state of a command.
	/// </summary>
    public class UpdateUIStruct
	{
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
		private bool _enabled = true;
		
        public bool Checked { get { return _checked; } set { _checked = value; } }
		private bool _checked = false;
		
        public string ExtraSettings { get { return _extraSettings; } set { _extraSettings = value; } }
		private string _extraSettings = String.Empty;

        public bool Visible { get { return _visible; } set { _visible = value; } }
        private bool _visible = true;

		/// <summary>
		/// Visible keeps its initialiser value true, so this overload always describes a visible
		/// command.
		/// </summary>
		public UpdateUIStruct(bool enabled, bool check,string extraSettings)
		{
            _enabled = enabled;
			_checked = check;
			_extraSettings = extraSettings;
		}

        /// <summary>
        /// The chained three-argument constructor runs first and sets Enabled, Checked and
        /// ExtraSettings; only then is Visible replaced by the argument.
        /// </summary>
        public UpdateUIStruct(bool visible, bool enabled, bool check, string extraSettings)
            : this(enabled, check, extraSettings)
        {
            _visible = visible;
        }
	}
	
}
