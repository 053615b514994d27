namespace QUARORIO.PrnService.Driver.Mimaki.Status
{
    /// <summary>
    /// Slot numbers of the status agent that are not ink cartridges (see the availableInks array of
    /// MiStatusInkStatus). The waste ink tank comes after the ten ink slots.
    /// </summary>
    public enum MiCartridgeSetEnum
    {
        WashingBothSide = 7,
        WasteInkTank = 10
    }
}
