using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki.Status
{
    /// <summary>
    /// Status item of a ink.
    /// </summary>
    public class MiStatusItemInk : IInkStatus
    {
        #region Implementation of IInkStatus

        /// <summary>
        /// Gets the color of the ink.
        /// </summary>
        /// <value>The color.</value>
        public InkColorEnum Color
        {
            // Returns the colour given at construction. Washing entries and unmapped slots carry
            // Unknown.
            get { return _ink; }
        }

        /// <summary>
        /// Gets the ink level in percent.
        /// </summary>
        /// <value>The level.</value>
        public int Level
        {
            // Level follows the cartridge state: -1 means no cartridge, 0 means present with no
            // level, and any other state returns the raw capacity.
            get
            {
                switch (_state)
                {
                    case MiCartridgeStateEnum.NotPresent: 
                        return -1;

                    case MiCartridgeStateEnum.Empty:
                        return 0;

                    // States other than NotPresent and Empty pass the capacity through
                    // unchanged. It is not scaled to percent here.
                    default:
                        return Capacity;
                      
                }
            }
        }

        /// <summary>
        /// Gets the state of the ink.
        /// </summary>
        /// <value>The state.</value>
        public MiCartridgeStateEnum State
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets the capacity.
        /// </summary>
        /// <value>The capacity.</value>
        public int Capacity
        {
            get { return _capacity; }
        }

        #endregion

        #region Fields declaration

        private InkColorEnum _ink;
        private MiCartridgeStateEnum _state;
        private int _capacity;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MiStatusItemInk"/> class.
        /// </summary>
        /// <param name="ink">The ink.</param>
        /// <param name="state">The state.</param>
        /// <param name="capacity">The capacity.</param>
        public MiStatusItemInk(InkColorEnum ink, MiCartridgeStateEnum state, int capacity)
        {
            _ink = ink;
            _state = state;
            _capacity = capacity;
        }

        #endregion
        
        /// <summary>
        /// Provides a printable string of the ink
        /// </summary>
        /// <returns>first letter of the ink</returns>
        public override string ToString()
        {
            // Black would otherwise print as "B", which would clash with Blue. It prints as "K"
            // instead.
            if (_ink == InkColorEnum.Black)
            {
                return "K";
            }
            else
            {
                // Takes the first letter of the enum name, so Cyan and LightCyan both print as
                // "C". An empty name would throw.
                return _ink.ToString().Substring(0, 1);
            }
        }
    }
}
