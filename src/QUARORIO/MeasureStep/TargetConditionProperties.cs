/*
 * Holds the standard chosen for a target condition, with its name, IDs, optional description and
 * calibration rules, as plain settable properties. Only StandardDescription has logic, falling
 * back to the name.
 */
using System;
using QUARORIO.DeviceCalibration;

namespace QUARORIO.MeasureStep
{
  public class TargetConditionProperties
  {
    private string m_StandardName = string.Empty;
    public string StandardName
    {
      get { return m_StandardName; }
      set { m_StandardName = value; }
    }

    private Guid m_StandardID = Guid.Empty;
    public Guid StandardID
    {
      get { return m_StandardID; }
      set { m_StandardID = value; }
    }

    private Guid m_StandardDetailID;
    public Guid StandardDetailID
    {
      get { return m_StandardDetailID; }
      set { m_StandardDetailID = value; }
    }

    private ICalibrationRules m_CalibrationRules;
    public ICalibrationRules CalibrationRules
    {
      get { return m_CalibrationRules; }
      set { m_CalibrationRules = value; }
    }

    private string m_StandardDescription;
    public string StandardDescription
    {
      // A null or empty description, including the unset default, yields StandardName, so a
      // description is never empty while a name is set.
      get
      {
        if (string.IsNullOrEmpty(m_StandardDescription))
          return m_StandardName;
        return m_StandardDescription;
      }
      set
      {
        m_StandardDescription = value;
      }
    }
  }
}
