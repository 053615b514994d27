namespace QUARORIO.PrnShared.HP.LFP
{
    /// <summary>
    /// One heater of an HP printer as its status server lists it (HpStatusHeaterStatus).
    /// </summary>
    [System.Serializable]
    public class HpStatusItemHeater
    {
    }
}
