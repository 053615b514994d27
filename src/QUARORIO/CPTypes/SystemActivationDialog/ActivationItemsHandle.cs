using System;
using System.Collections.Generic;

using QUARORIO.CP.Standard;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.SystemActivationDialog
{
   /// <summary>
   /// Holds the ids of items to switch on or off. The getters return the live lists, so callers
   /// fill them directly.
   /// </summary>
   public class ActivationItemsHandle : IActivationItemsHandle
   {
      private List<Guid> _printers = new List<Guid>();
      private List<Guid> _papers = new List<Guid>();
      private List<Guid> _calibrations = new List<Guid>();
      private List<Guid> _standards = new List<Guid>();
      private List<Guid> _spotColors = new List<Guid>();

      /// <summary>
      /// Gets the printers meant to be activated/deactivated
      /// </summary>
      public List<Guid> Printers
      {
         get { return _printers; }
      }

      /// <summary>
      /// Gets the papers list meant to be activated/deactivated
      /// </summary>
      public List<Guid> Papers
      {
         get { return _papers; }
      }

      /// <summary>
      /// Gets the calibrations meant to be activated/deactivated
      /// </summary>
      public List<Guid> Calibrations
      {
         get { return _calibrations; }
      }

      /// <summary>
      /// Gets the standards meant to be activated/deactivated
      /// </summary>
      public List<Guid> Standards
      {
         get { return _standards; }
      }

      /// <summary>
      /// Gets the spot colors meant to be activated/deactivated
      /// </summary>
      public List<Guid> SpotColors
      {
         get { return _spotColors; }
      }

      /// <summary>
      /// Gets a value indicating if there are any items that should be activated/deactivated
      /// </summary>
      public bool HaveItemsForDeactivate
      {
         // True as soon as any of the five lists holds an id, whichever the direction of the
         // change.
         get
         {
            return _printers.Count > 0 || _papers.Count > 0 || _calibrations.Count > 0
                || _standards.Count > 0 || _spotColors.Count > 0;
         }
      }
   }
}
