/*
 * Entity Framework 6 context that exposes each table of the color proof database as a DbSet
 * property for querying and saving. The model is not built from these classes in code:
 * OnModelCreating throws, so the mapping has to come from the model metadata named by the
 * connection string. The two constructors differ only in where that connection string comes from.
 */
namespace DbSetup.EFModel
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class ColorProofDBEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes DbContext look up the connection string named
        /// ColorProofDBEntities in the application configuration, and creating the context fails
        /// when no such entry exists.
        /// </summary>
        public ColorProofDBEntities()
            : base("name=ColorProofDBEntities")
        {
        }

        /// <summary>
        /// Takes either a full connection string or a "name=..." reference. A plain database
        /// connection string without model metadata makes EF build the model from code, which ends
        /// in the exception below.
        /// </summary>
        public ColorProofDBEntities(string connectionString)
            : base(connectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when it has to build the model from code, so the exception stops
            // the context from running with a model inferred from these classes instead of the
            // mapped one.
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// The DbContext constructor fills in each set because the property has a public setter,
        /// and being virtual lets tests or proxies replace a set.
        /// </summary>
        public virtual DbSet<ChannelMappingRule> ChannelMappingRule { get; set; }
        public virtual DbSet<ChannelMappingRuleDetails> ChannelMappingRuleDetails { get; set; }
        public virtual DbSet<ColorConversionPolicy> ColorConversionPolicy { get; set; }
        public virtual DbSet<ConnectTemplate> ConnectTemplate { get; set; }
        public virtual DbSet<GalvaFenFile> GalvaFenFile { get; set; }
        public virtual DbSet<GalvaFenFileImage> GalvaFenFileImage { get; set; }
        public virtual DbSet<GalvaFenImage> GalvaFenImage { get; set; }
        public virtual DbSet<GalvaFenItem> GalvaFenItem { get; set; }
        public virtual DbSet<GalvaFenTicket> GalvaFenTicket { get; set; }
        public virtual DbSet<CpActions> CpActions { get; set; }
        public virtual DbSet<EntityConversion> EntityConversion { get; set; }
        public virtual DbSet<EntityConversionRelation> EntityConversionRelation { get; set; }
        public virtual DbSet<EntityUpdateItems> EntityUpdateItems { get; set; }
        /// <summary>
        /// File here is the entity class of this namespace, the same type GalvaFenFile uses for its
        /// File navigation.
        /// </summary>
        public virtual DbSet<File> File { get; set; }
        public virtual DbSet<FileImage> FileImage { get; set; }
        public virtual DbSet<FileMovedTo> FileMovedTo { get; set; }
        public virtual DbSet<Frame> Frame { get; set; }
        public virtual DbSet<FrameJobSequencer> FrameJobSequencer { get; set; }
        public virtual DbSet<FrameStateTransitions> FrameStateTransitions { get; set; }
        public virtual DbSet<Hotfolder> Hotfolder { get; set; }
        public virtual DbSet<ImageTypes> ImageTypes { get; set; }
        public virtual DbSet<InfoDetails> InfoDetails { get; set; }
        public virtual DbSet<InfoTitle> InfoTitle { get; set; }
        public virtual DbSet<Job> Job { get; set; }
        public virtual DbSet<JobAccounting> JobAccounting { get; set; }
        public virtual DbSet<JobProtocol> JobProtocol { get; set; }
        public virtual DbSet<JobState> JobState { get; set; }
        public virtual DbSet<LabelTemplate> LabelTemplate { get; set; }
        public virtual DbSet<Lookups> Lookups { get; set; }
        public virtual DbSet<LookupValues> LookupValues { get; set; }
        public virtual DbSet<MeasureResult> MeasureResult { get; set; }
        public virtual DbSet<NativeContents> NativeContents { get; set; }
        public virtual DbSet<NativeTypes> NativeTypes { get; set; }
        public virtual DbSet<PaperSize> PaperSize { get; set; }
        public virtual DbSet<PaperSizeType> PaperSizeType { get; set; }
        public virtual DbSet<PaperType> PaperType { get; set; }
        public virtual DbSet<Pattern> Pattern { get; set; }
        public virtual DbSet<PatternPart> PatternPart { get; set; }
        public virtual DbSet<PatternProperty> PatternProperty { get; set; }
        public virtual DbSet<Printer> Printer { get; set; }
        public virtual DbSet<PrinterCali> PrinterCali { get; set; }
        public virtual DbSet<PrinterCaliContainer> PrinterCaliContainer { get; set; }
        public virtual DbSet<PrinterCaliContainerBindings> PrinterCaliContainerBindings { get; set; }
        public virtual DbSet<PrinterCaliContainerDetails> PrinterCaliContainerDetails { get; set; }
        public virtual DbSet<PrinterLog> PrinterLog { get; set; }
        public virtual DbSet<PrinterModelStatus> PrinterModelStatus { get; set; }
        public virtual DbSet<PrinterPaper> PrinterPaper { get; set; }
        public virtual DbSet<PrinterType> PrinterType { get; set; }
        public virtual DbSet<PrinterTypePaper> PrinterTypePaper { get; set; }
        public virtual DbSet<PrintStatus> PrintStatus { get; set; }
        public virtual DbSet<ProofControlEvaluation> ProofControlEvaluation { get; set; }
        public virtual DbSet<Property> Property { get; set; }
        public virtual DbSet<Protokoll> Protokoll { get; set; }
        public virtual DbSet<RemoteSite> RemoteSite { get; set; }
        public virtual DbSet<RipProtocol> RipProtocol { get; set; }
        public virtual DbSet<SideJob> SideJob { get; set; }
        public virtual DbSet<SmartHotfolderRule> SmartHotfolderRule { get; set; }
        public virtual DbSet<SmartHotfolderRuleDetail> SmartHotfolderRuleDetail { get; set; }
        public virtual DbSet<SpotColor> SpotColor { get; set; }
        public virtual DbSet<SpotColorDetails> SpotColorDetails { get; set; }
        public virtual DbSet<SpotColorDetailsCaliContainer> SpotColorDetailsCaliContainer { get; set; }
        public virtual DbSet<Standard> Standard { get; set; }
        public virtual DbSet<StandardDetails> StandardDetails { get; set; }
        public virtual DbSet<StandardDetailsCaliContainers> StandardDetailsCaliContainers { get; set; }
        public virtual DbSet<StandardProofControl> StandardProofControl { get; set; }
        public virtual DbSet<Strip> Strip { get; set; }
        public virtual DbSet<SystemLog> SystemLog { get; set; }
        public virtual DbSet<SystemPart> SystemPart { get; set; }
        public virtual DbSet<Templates> Templates { get; set; }
        public virtual DbSet<Unit> Unit { get; set; }
        public virtual DbSet<Workflow> Workflow { get; set; }
        public virtual DbSet<WorkflowProtocol> WorkflowProtocol { get; set; }
        public virtual DbSet<JobInFTPHotfolder> JobInFTPHotfolder { get; set; }
        public virtual DbSet<JobticketActionQueue> JobticketActionQueue { get; set; }
        public virtual DbSet<LockedResources> LockedResources { get; set; }
        public virtual DbSet<MeasurementDevice> MeasurementDevice { get; set; }
    }
}
