/*
 * Holds a printer resolution as a value and a unit, defaulting to 360 dpi. Res ignores
 * non-positive values. UnitID converts between the unit and the Guid that QUARORIOIdAttribute
 * gives each ResUnit member.
 */
using QUARORIO.Tools.Attributes;
using System;

namespace QUARORIO.CP.Printer
{
  public class Resolution
  {
    private double _resolution = 360.0;
    private ResUnit _unit = ResUnit.dpi;

		public double Res {
			get { return _resolution; }
			set { if(value > 0) _resolution = value; }
		}
		public ResUnit Unit {
			get { return _unit; }
			set { _unit = value; }
		}
    public Guid UnitID {
      get { return QUARORIO.Tools.Attributes.QUARORIOIdAttribute.GetIdForEnum(_unit);}
      // An empty Guid, or one that matches no ResUnit member, leaves Unit unchanged; otherwise the
      // first member in Enum.GetValues order with that id is chosen.
      set { 
        if(value == System.Guid.Empty)return;
        Type type = Unit.GetType();
        if(type == null)return;
        Array tmpArray = Enum.GetValues(type);
        if(tmpArray == null)return;
        int count = tmpArray.Length;
        if(count <= 0)return;
        for(int i = 0; i < count; i++)
        {
          if(value == QUARORIO.Tools.Attributes.QUARORIOIdAttribute.GetIdForEnum(tmpArray.GetValue(i)))
          {
            Unit = (ResUnit)tmpArray.GetValue(i);
            return;
          }
        }
      }
    }
  }
}
