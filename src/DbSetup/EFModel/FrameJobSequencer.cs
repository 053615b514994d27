/*
 * Entity holding a long SeqID and a Dummy string column.
 */
namespace DbSetup.EFModel;

public class FrameJobSequencer
{
    public long SeqID { get; set; }

    public string Dummy { get; set; }
}
