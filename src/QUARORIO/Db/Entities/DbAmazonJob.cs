/*
 * Reads print jobs and their image frames from the database and turns them into Amazon job models;
 * no member here writes. Each public read opens its own read-only access inside
 * TransactionRepeater.Run, selects rows, and passes each row to ConvertJob or ConvertJobDetail.
 * ConvertJob runs further selects on the same selector for the job's frames, paper type and length
 * unit, and parses the layout and color-process XML columns into a size in millimetres and a media
 * name. ConvertJobDetail parses a frame's image, strip and channel XML, and GetColors turns the
 * channels into display RGB values. A row that fails to convert is logged and left out, so
 * returned lists hold only rows that converted.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Db.Utilities;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace QUARORIO.Db.Entities
{
    [Log("Amazon")]
    public class DbAmazonJob : DbEntity<AmazonJobBase>, IDbAmazonJob
    {
        #region Methods

        /// <summary>
        /// Job and JobState are joined in the WHERE clause, so a job with no JobState row is not
        /// returned. The query ends inside its WHERE clause so that callers can append further "
        /// AND ..." conditions, as Get(Guid) does.
        /// </summary>
        private const string jobSelectQuery = @"SELECT
    Job.ID as ID,
    Job.Name as Name,
    Job.Created as Created,
    Job.Printer AS PrinterID,
    Job.Copies AS Copies,
    JobState.State AS State,
    JobState.WaitForUserActionState AS UserAction,
    JobState.Message AS Message,
    Job.LayoutXML AS LayoutXml,
    Job.ColorProcessXml AS ColorProcessXml
FROM Job, JobState
WHERE Job.ID = JobState.Job";

        /// <summary>
        /// Selects the frames of one job, keyed by the JobID parameter. Frames whose ImageDefXml is
        /// NULL are filtered out here. The aliases Id, ImageXml and WorkflowID are the column names
        /// ConvertJob reads.
        /// </summary>
        private static readonly string jobImageSelectQuery = $@"
SELECT
    Frame.Id AS Id,
    Frame.ImageDefXml AS ImageXml,
    Frame.WorkflowID AS WorkflowID
FROM Frame
WHERE Frame.JobID = @{paramNameJobId} AND Frame.ImageDefXml IS NOT NULL
";
        /// <summary>
        /// Serves both as the SQL parameter name and as the JobID column alias that
        /// ConvertJobDetail reads from imageSelectQuery rows, so renaming it affects both. It is a
        /// const, so its value is available to the static initializers above even though it is
        /// declared after them.
        /// </summary>
        private const string paramNameJobId = "JobID";

        /// <summary>
        /// Returns a single column, which GetPaperName reads by index 0 from the first row.
        /// </summary>
        private static readonly string paperNameSelectQuery = $@"
SELECT
    PaperType.Name
FROM PaperType
WHERE PaperType.ID = @{paramNamePaperTypeID}
";
        /// <summary>
        /// Also used as the XML element name under ColorProcessCalibration that holds the paper
        /// type id.
        /// </summary>
        private const string paramNamePaperTypeID = "PaperTypeID";

        /// <summary>
        /// GetUnit parses the UnitMetric text into a LengthUnit.
        /// </summary>
        private static readonly string unitSelectQuery = $@"
SELECT
    Unit.LengthSign as UnitMetric,
    Unit.LengthCoef as UnitConvertFactor
FROM Unit
WHERE Unit.ID = @{paramNameUnitID}
";
        /// <summary>
        /// Also used as the name of the Layout child element that holds the unit id.
        /// </summary>
        private const string paramNameUnitID = "UnitID";

        /// <summary>
        /// Selects frames across all jobs, adding StripXml and JobID, which ConvertJobDetail needs.
        /// It ends inside its WHERE clause so that GetDetail can append a Frame.ID filter.
        /// </summary>
        private const string imageSelectQuery = @"SELECT
    Frame.Id AS Id,
    Frame.ImageDefXml AS ImageXml,
    Frame.StripXml AS StripXml,
    Frame.WorkflowID AS WorkflowID,
    Frame.JobID as JobID
FROM Frame
WHERE Frame.ImageDefXml IS NOT NULL
";

        public DbAmazonJob(DbAccessFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Returns every job that converts. An unexpected result shape gives an empty list, not
        /// null.
        /// </summary>
        public List<AmazonDbJob> Get()
        {
            return TransactionRepeater.Run<List<AmazonDbJob>?>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // Select takes a tuple of the query text and its parameters; null here means
                    // the query has no parameters.
                    DataSet ds = selector.Select((jobSelectQuery, null));
                    if (ds == null || ds.Tables == null || ds.Tables.Count != 1 || ds.Tables[0].Rows == null)
                    {
                        return new List<AmazonDbJob>();
                    }

                    var jobs = new List<AmazonDbJob>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Every row is converted with the same selector, so the per-job frame,
                        // paper and unit selects run inside this read-only access. ConvertJob
                        // returns null on any failure, and those jobs are dropped.
                        AmazonDbJob? job = ConvertJob(selector, dr);
                        if (job != null)
                        {
                            jobs.Add(job);
                        }
                    }

                    return jobs;
                }
            });
        }

        /// <summary>
        /// Returns null unless exactly one row matches the id. A job with no JobState row is
        /// therefore also reported as null.
        /// </summary>
        public AmazonDbJob? Get(Guid id)
        {
            return TransactionRepeater.Run<AmazonDbJob?>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // Constant concatenation works because jobSelectQuery is a const that ends
                    // inside its WHERE clause.
                    const string qry = jobSelectQuery + " AND Job.ID = @id";
                    DataSet ds =
                        selector.Select((qry, new[] { selector.Adaption.CreateParameter("id", id) }));
                    if (ds == null || ds.Tables == null || ds.Tables.Count != 1 || ds.Tables[0].Rows == null ||
                        ds.Tables[0].Rows.Count != 1)
                    {
                        return null;
                    }

                    return ConvertJob(selector, ds.Tables[0].Rows[0]);
                }
            });
        }

        /// <summary>
        /// Returns one detail per frame with image XML, across all jobs. Frames that fail to
        /// convert are left out.
        /// </summary>
        public List<AmazonJobDetailBase> GetDetails()
        {
            return TransactionRepeater.Run<List<AmazonJobDetailBase>?>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // get all Frames
                    DataSet ds =
                        selector.Select((imageSelectQuery, null));
                    if (ds == null || ds.Tables == null || ds.Tables.Count != 1 || ds.Tables[0].Rows == null)
                    {
                        return new List<AmazonJobDetailBase>();
                    }

                    // Item1 of FieldCast is the caster from database values to model types, used
                    // for every column read below.
                    IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

                    var detailList = new List<AmazonJobDetailBase>();
                    foreach (DataRow idr in ds.Tables[0].Rows)
                    {
                        Guid workflowId = db2model.Cast<Guid?>(idr["WorkflowID"]) ?? Guid.Empty;
                        AmazonJobDetailBase? detail = ConvertJobDetail(db2model, idr);

                        if (detail != null)
                        {
                            detailList.Add(detail);
                        }
                    }

                    return detailList;
                }
            });
        }

        /// <summary>
        /// The id is a frame id, not a job id. The method returns null unless exactly one frame
        /// matches.
        /// </summary>
        public AmazonJobDetailBase? GetDetail(Guid id)
        {
            return TransactionRepeater.Run<AmazonJobDetailBase?>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // Appends to the open WHERE clause of imageSelectQuery.
                    const string qry = imageSelectQuery + " AND Frame.ID = @id";
                    DataSet ds = selector.Select((qry, new[] { selector.Adaption.CreateParameter("id", id) }));
                    if (ds == null || ds.Tables == null || ds.Tables.Count != 1 || ds.Tables[0].Rows == null ||
                        ds.Tables[0].Rows.Count != 1)
                    {
                        return null;
                    }

                    IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

                    DataRow idr = ds.Tables[0].Rows[0];
                    return ConvertJobDetail(db2model, idr);
                }
            });
        }

        /// <summary>
        /// Converts a database row to a job.
        /// </summary>
        /// <param name="selector"> The selector. </param>
        /// <param name="dr">       The database row. </param>
        /// <returns> The job. </returns>
        private AmazonDbJob? ConvertJob(IDbCustomizeableReadonly selector, DataRow dr)
        {
            // The try block covers the nested selects and all XML parsing. A malformed LayoutXml,
            // an unparsable paper type id or a bad cast logs the error and yields null for this
            // job instead of failing the whole list.
            try
            {
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

                // query for job detail list for this job
                DataSet jobDetailData = selector.Select((jobImageSelectQuery,
                    new[] { selector.Adaption.CreateParameter(paramNameJobId, db2model.Cast<Guid>(dr["ID"])) }));

                // Fill job's detail list
                var idl = new List<AmazonDbJob.AmazonDbJobDetail>(); // id detail list
                // When there are no frame rows, the job is still built, with an empty detail list.
                if (jobDetailData != null && jobDetailData.Tables.Count == 1 &&
                    jobDetailData.Tables[0].Rows != null)
                {
                    foreach (DataRow idr in jobDetailData.Tables[0].Rows)
                    {
                        // A NULL WorkflowID becomes Guid.Empty.
                        Guid workflowId = db2model.Cast<Guid?>(idr["WorkflowID"]) ?? Guid.Empty;

                        // Returns null for blank image XML, and that frame is skipped.
                        AmazonDbJob.AmazonDbJobDetail? detail = CreateAmazonJobDbDetail(
                            db2model.Cast<Guid>(idr["Id"]),
                            db2model.Cast<string>(idr["ImageXml"]),
                            workflowId);

                        if (detail != null)
                        {
                            idl.Add(detail);
                        }
                    }
                }

                // Both values stay 0 when LayoutXml is NULL.
                var (widthMm, heightMm) = GetPaperDimensionsInMm(selector, db2model.Cast<string>(dr["LayoutXml"]));
                string paperName = GetPaperName(selector, db2model.Cast<string>(dr["ColorProcessXml"]));

                // Only the first line of the state message is kept. For example, "Paper out\nCheck
                // tray" becomes "Paper out", and an empty message stays empty because ReadLine
                // returns null on it.
                var message = db2model.Cast<string>(dr["Message"]) ?? string.Empty;
                using (var sr = new StringReader(message))
                {
                    message = sr.ReadLine();
                    message = message == null ? string.Empty : message;
                }

                // Created goes through DateTime.ToUniversalTime, which treats a value of
                // Unspecified kind as local time. Sizes are formatted with the invariant culture,
                // so 210.5 always becomes "210.5", whatever the thread culture is.
                return new AmazonDbJob(idl)
                {
                    Id = db2model.Cast<Guid>(dr["ID"]),
                    Name = db2model.Cast<string>(dr["Name"]),
                    PrinterID = db2model.Cast<Guid>(dr["PrinterID"]),
                    State = db2model.Cast<string>(dr["State"]),
                    UserAction = db2model.Cast<string>(dr["UserAction"]),
                    UserActionMessage = message,
                    Created = db2model.Cast<DateTime>(dr["Created"]).ToUniversalTime(),
                    Copies = db2model.Cast<int>(dr["Copies"]),
                    WidthInMM = widthMm.ToString(CultureInfo.InvariantCulture),
                    HeightInMM = heightMm.ToString(CultureInfo.InvariantCulture),
                    MediaName = paperName,
                };
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's name, and the caller drops the job.
                Log(ex, "ConvertJob");
                return null;
            }
        }

        /// <summary>
        /// Returns the paper name from the color process calibration xml.
        /// </summary>
        private static string GetPaperName(IDbCustomizeableReadonly selector, string? colorProcessCalibrationXml)
        {
            // Returns an empty string when the XML is NULL or the select gives an unexpected table
            // count.
            string paperName = "";

            if (colorProcessCalibrationXml == null)
            {
                return paperName;
            }

            var xml = new XmlDocument();
            xml.LoadXml(colorProcessCalibrationXml);
            // Reads ColorProcessCalibration/PaperTypeID. If the node is missing, null reaches
            // Guid.Parse and it throws; ConvertJob catches this and drops the job.
            Guid paperTypeId = Guid.Parse(
                xml.SelectSingleNode("ColorProcessCalibration")?.SelectSingleNode(paramNamePaperTypeID)?.InnerText!);
            DataSet paperTypeResult = selector.Select((paperNameSelectQuery,
                new[] { selector.Adaption.CreateParameter(paramNamePaperTypeID, paperTypeId) }));
            if (paperTypeResult == null || paperTypeResult.Tables.Count != 1)
            {
                return paperName;
            }

            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

            // Takes the first row of the result as the paper type row.
            DataRow ptdr = paperTypeResult.Tables[0].Rows[0];
            paperName = db2model.Cast<string>(ptdr[0]);
            return paperName;
        }

        /// <summary>
        /// Returns the paper dimensions in millimeters from the layout xml.
        /// </summary>
        private static (double WidthInMM, double HeightInMM) GetPaperDimensionsInMm(IDbCustomizeableReadonly selector,
           string? layoutXml)
        {
            // Both dimensions stay 0 when the XML or the OrgWidth/OrgHeight nodes are absent.
            double width = 0.0D;
            double height = 0.0D;

            if (layoutXml == null)
            {
                return (WidthInMM: width, HeightInMM: height);
            }

            var xml = new XmlDocument();
            xml.LoadXml(layoutXml);

            XmlNode? xmlNode = xml.SelectSingleNode("Layout");
            string? orgWidthValue = xmlNode?.SelectSingleNode("OrgWidth")?.InnerText;
            if (orgWidthValue != null)
            {
                // XmlConvert parses with XML number rules, independent of culture, so "210.5" is
                // read the same under every locale.
                width = XmlConvert.ToDouble(orgWidthValue);
            }

            string? orgHeightValue = xmlNode?.SelectSingleNode("OrgHeight")?.InnerText;
            if (orgHeightValue != null)
            {
                height = XmlConvert.ToDouble(orgHeightValue);
            }

            // The values are converted only when GetUnit resolves a unit. Otherwise they are
            // returned as stored and treated as millimetres.
            if (GetUnit(selector, xmlNode, out LengthUnit unit))
            {
                width = UnitConverter.Convert(width, unit, LengthUnit.mm);
                height = UnitConverter.Convert(height, unit, LengthUnit.mm);
            }

            return (WidthInMM: width, HeightInMM: height);
        }

        /// <summary>
        /// Returns the unit from the unit node.
        /// </summary>
        private static bool GetUnit(IDbCustomizeableReadonly selector, XmlNode? layoutNode, out LengthUnit unit)
        {
            // The out value defaults to mm, so it is defined on every false return.
            unit = LengthUnit.mm;
            // The unit id comes from Layout/UnitID. When that node is absent, the method returns
            // false and no select is run.
            string? unitID = layoutNode?.SelectSingleNode(paramNameUnitID)?.InnerText!;
            if (unitID == null)
            {
                return false;
            }

            DataSet unitTypeResult = selector.Select((unitSelectQuery,
                new[] { selector.Adaption.CreateParameter(paramNameUnitID, Guid.Parse(unitID)) }));
            if (unitTypeResult == null || unitTypeResult.Tables.Count != 1)
            {
                return false;
            }

            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;


            DataRow dr = unitTypeResult.Tables[0].Rows[0];

            // The parse ignores case, so a stored sign of "MM" matches LengthUnit.mm. An unknown
            // sign returns false, and the sizes are then left unconverted.
            if (!Enum.TryParse(db2model.Cast<string>(dr["UnitMetric"]), true, out LengthUnit curUnit))
            {
                return false;
            }

            unit = curUnit;
            return true;
        }

        /// <summary>
        /// Converts an image xml into a job detail.
        /// </summary>
        private AmazonDbJob.AmazonDbJobDetail? CreateAmazonJobDbDetail(Guid id, string? imageXml, Guid workflowId)
        {
            // The frame query already excludes NULL ImageDefXml. Blank or whitespace-only XML
            // yields null, and the frame is not added.
            if (string.IsNullOrEmpty(imageXml!.Trim()))
            {
                return null;
            }

            var imageXmlDocument = new XmlDocument();
            imageXmlDocument.LoadXml(imageXml);

            // Only the root's Name element is read from the image XML; the workflow id comes from
            // the frame row.
            var job = new AmazonDbJob.AmazonDbJobDetail()
            {
                Id = id, Name = XmlTool.ReadXmlNode(imageXmlDocument.DocumentElement, "Name"),
                WorkflowId = workflowId
            };

            return job;
        }

        private AmazonJobDetailBase? ConvertJobDetail(IDbField2Model db2model, DataRow idr)
        {
            // Any missing node or value that cannot be parsed below throws, is logged, and gives
            // null, so that frame is dropped from the result.
            try
            {
                Guid frameId = db2model.Cast<Guid>(idr["Id"]);
                string? imageXml = db2model.Cast<string>(idr["ImageXml"]);
                // Reads the JobID column selected by imageSelectQuery, using the shared
                // parameter-name constant as the column name.
                Guid jobId = db2model.Cast<Guid>(idr[paramNameJobId]);
                var workflowId = db2model.Cast<Guid?>(idr["WorkflowID"]) ?? Guid.Empty;
                if (string.IsNullOrEmpty(imageXml!.Trim()))
                {
                    return null;
                }

                var strips = new List<AmazonJobDetailBase.Strip>();
                // A NULL StripXml leaves Strips as an empty list.
                string? stripXml = db2model.Cast<string>(idr["StripXml"]);
                if (stripXml != null)
                {
                    var stripsDocument = new XmlDocument();
                    stripsDocument.LoadXml(stripXml);
                    XmlNodeList? stripNodes = stripsDocument.DocumentElement!.SelectNodes("Strip");
                    foreach (XmlNode stripNode in stripNodes!)
                    {
                        // Only strips whose Enable text is exactly "true" are kept. The comparison
                        // is case-sensitive, so "True" is skipped.
                        if (stripNode.SelectSingleNode("Enable")!.InnerText != "true")
                        {
                            continue;
                        }

                        strips.Add(new AmazonJobDetailBase.Strip()
                        {
                            Id = new Guid(stripNode.SelectSingleNode("ID")!.InnerText),
                            Name = stripNode.SelectSingleNode("Name")!.InnerText
                        });
                    }
                }

                var imageXmlDocument = new XmlDocument();
                imageXmlDocument.LoadXml(imageXml);

                XmlNode colorProfile = imageXmlDocument.DocumentElement!.SelectSingleNode("ColorProcessStandard")!;
                XmlNode srcImage = imageXmlDocument.DocumentElement!.SelectSingleNode("SourceImageDescription")!;

                var fileFormat = FileType.iftUnknown;
                // The return value of TryParse is ignored, so an unrecognised file type does not
                // throw or drop the frame.
                Enum.TryParse(srcImage.SelectSingleNode("FileTypeEnum")!.InnerText, out fileFormat);
                var channelList = imageXmlDocument.DocumentElement!.SelectSingleNode("Channels")!.SelectNodes("Channel");

                var id = new AmazonJobDetailBase
                {
                    Id = frameId,
                    jobId = jobId,
                    Name = XmlTool.ReadXmlNode(imageXmlDocument.DocumentElement, "Name"),
                    order = XmlTool.ReadXmlNode(imageXmlDocument.DocumentElement,
                        "SourceImageDescription/ProcessDefinition/Order"),
                    WorkflowId = workflowId,
                    ProofStandard = colorProfile.SelectSingleNode("StandardName")!.InnerText,
                    widthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit),
                        srcImage.SelectSingleNode("WidthUnit")!.InnerText),
                    heightUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit),
                        srcImage.SelectSingleNode("HeightUnit")!.InnerText),
                    width = XmlConvert.ToDouble(srcImage.SelectSingleNode("Width")!.InnerText),
                    height = XmlConvert.ToDouble(srcImage.SelectSingleNode("Height")!.InnerText),
                    FileFormat = QUARORIOLabelAttribute.GetLabelForEnumItem(fileFormat),
                    PageNo = int.Parse(srcImage.SelectSingleNode("PageNo")!.InnerText),
                    Colors = GetColors(channelList!),
                    FrameId = frameId,
                    Strips = strips
                };

                // Blank order and Name values are normalised to null, so consumers see null rather
                // than whitespace.
                if (String.IsNullOrWhiteSpace(id.order))
                    id.order = null;

                if (String.IsNullOrWhiteSpace(id.Name))
                    id.Name = null;

                return id;
            }
            catch (Exception ex)
            {
                Log(ex, "ConvertJobDetail");
                return null;
            }
        }

        /// <summary>
        /// Builds one color per enabled channel. Target Lab is used when L, a and b are all
        /// non-negative; otherwise a fixed table is looked up by channel name; otherwise the CMYK
        /// values in the definition are converted; white is the last fallback.
        /// </summary>
        private List<AmazonJobDetailBase.Color> GetColors(XmlNodeList channelList)
        {
            var colors = new List<AmazonJobDetailBase.Color>();

            foreach (XmlNode channel in channelList)
            {
                // bool.Parse accepts "true" or "false" in any case and throws on anything else.
                // That exception reaches ConvertJobDetail's catch and drops the frame.
                if (!bool.Parse(channel.SelectSingleNode("Enabled")!.InnerText))
                    continue;

                var color = new AmazonJobDetailBase.Color();

                XmlNode colorDef = channel.SelectSingleNode("ColorDefinition")!;
                color.ColorName = colorDef.SelectSingleNode("ColorName")!.InnerText;
                // The TargetLab node may be absent; the null check below handles that case.
                XmlNode labValue = colorDef.SelectSingleNode("TargetLab")!;
                // The -1 sentinels keep the Lab branch off when TargetLab or its L node is absent.
                var l = -1.0;
                var a = -1.0;
                var b = -1.0;

                if (labValue != null && labValue.SelectSingleNode("L") != null)
                {
                    l = XmlConvert.ToDouble(labValue.SelectSingleNode("L")!.InnerText);
                    a = XmlConvert.ToDouble(labValue.SelectSingleNode("a")!.InnerText);
                    b = XmlConvert.ToDouble(labValue.SelectSingleNode("b")!.InnerText);
                }

                // All three components must be non-negative. Lab values with a negative a or b,
                // such as L=50, a=-20, b=10, therefore fall through to the name table instead of
                // being converted.
                if (l >= 0 && a >= 0 && b >= 0)
                {
                    System.Drawing.Color col = global::BasicTools.ColorTool.Lab2Color(l, a, b);
                    color.R = col.R;
                    color.G = col.G;
                    color.B = col.B;
                }
                else
                {
                    // The name is lowercased before matching. For example, "Multi ICC: Cyan"
                    // matches "multi icc: cyan" and gets (0,255,255).
                    switch (color.ColorName.ToLower())
                    {
                        case "red":
                            {
                                color.R = 255;
                                color.G = 0;
                                color.B = 0;
                                break;
                            }

                        case "green":
                            {
                                color.R = 0;
                                color.G = 255;
                                color.B = 0;
                                break;
                            }

                        case "blue":
                            {
                                color.R = 0;
                                color.G = 0;
                                color.B = 255;
                                break;
                            }

                        case "cyan":
                        case "multi icc: cyan":
                            {
                                color.R = 0;
                                color.G = 255;
                                color.B = 255;
                                break;
                            }

                        case "magenta":
                        case "multi icc: magenta":
                            {
                                color.R = 255;
                                color.G = 0;
                                color.B = 255;
                                break;
                            }

                        case "yellow":
                        case "multi icc: yellow":
                            {
                                color.R = 255;
                                color.G = 255;
                                color.B = 0;
                                break;
                            }

                        case "black":
                        case "multi icc: black":
                            {
                                color.R = 0;
                                color.G = 0;
                                color.B = 0;
                                break;
                            }

                        // Names not in the table are converted from the CMYK values listed under
                        // Colors/ColorVal.
                        default:
                            {
                                try
                                {
                                    // get color values
                                    XmlNodeList? vals = colorDef.SelectSingleNode("Colors")!.SelectNodes("ColorVal");
                                    double c = 0;
                                    double m = 0;
                                    double y = 0;
                                    double k = 0;
                                    bool isEnabled = false;
                                    // When there are no ColorVal entries, R, G and B are not set
                                    // here and keep what the new Color holds.
                                    if (vals != null && vals.Count > 0)
                                    {
                                        foreach (XmlNode val in vals)
                                        {
                                            // A later entry with the same ColorType overwrites an
                                            // earlier one. Unrecognised types are ignored.
                                            if (val.SelectSingleNode("ColorType")!.InnerText == "ch_cyan")
                                            {
                                                c = XmlConvert.ToDouble(val.SelectSingleNode("value")!.InnerText);
                                                isEnabled = true;
                                            }
                                            else if (val.SelectSingleNode("ColorType")!.InnerText == "ch_magenta")
                                            {
                                                m = XmlConvert.ToDouble(val.SelectSingleNode("value")!.InnerText);
                                                isEnabled = true;
                                            }
                                            else if (val.SelectSingleNode("ColorType")!.InnerText == "ch_yellow")
                                            {
                                                y = XmlConvert.ToDouble(val.SelectSingleNode("value")!.InnerText);
                                                isEnabled = true;
                                            }
                                            else if (val.SelectSingleNode("ColorType")!.InnerText == "ch_black")
                                            {
                                                k = XmlConvert.ToDouble(val.SelectSingleNode("value")!.InnerText);
                                                isEnabled = true;
                                            }
                                        }

                                        // Set when any of the four known types was found; missing
                                        // components count as 0. For example, only ch_cyan=100
                                        // converts as CMYK2Rgb(100,0,0,0).
                                        if (isEnabled)
                                        {
                                            byte red;
                                            byte green;
                                            byte blue;
                                            global::BasicTools.ColorTool.CMYK2Rgb(c, m, y, k, out red, out green, out blue);
                                            color.R = red;
                                            color.G = green;
                                            color.B = blue;
                                        }
                                        else
                                        {
                                            // White is used when entries exist but none has a
                                            // recognised type.
                                            color.R = 255;
                                            color.G = 255;
                                            color.B = 255;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures in this branch are logged and give white for this
                                    // channel only, instead of dropping the whole frame.
                                    global::BasicTools.Logging.Logging.LogException(ex);
                                    color.R = 255;
                                    color.G = 255;
                                    color.B = 255;
                                }

                                break;
                            }
                    }
                }

                colors.Add(color);
            }

            // Duplicates, as judged by the Color type's equality, are removed before the list is
            // returned.
            return colors.Distinct().ToList();
        }
        #endregion Methods
    }
}
