/*
 * Checks that the label templates of both the main file and the user's custom file reach the
 * database. Each test gets its own temporary folder and writes two XML files there, each holding
 * one Job template. A remoting proxy of ICPSystemDefaults reports those two paths, and an
 * in-memory list implementing Db.IDbLabelTemplate records what the converter adds. After
 * DoConversion the test checks the order and flag of the added templates, that the main file is
 * gone, and that a backup of the custom file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Labels;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using Xunit;

namespace QUARORIO.Tests
{
    // Update of an older installation: the label templates of LabelTemplates.xml and of the user's own file
    // (the "Custom" setting) move into the database (LabelTemplatesConverter551To552.DoConversion).
    public class SystemUpdateTests : IDisposable
    {
        // The system defaults name the test's two template files; every other member answers empty.
        private sealed class Defaults : RealProxy
        {
            private readonly string _file;
            private readonly string _customFile;

            public Defaults(string file, string customFile) : base(typeof(ICPSystemDefaults))
            {
                _file = file;
                _customFile = customFile;
            }

            /// <summary>
            /// Only the two members the converter uses are answered; every other call returns null
            /// through the same ReturnMessage.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object[] args = call.Args;
                object result = null;
                if (call.MethodName == "GetLabelTemplateAbsolutePath")
                {
                    // The second argument is an out parameter carrying the custom file's path;
                    // writing it into args sends it back through ReturnMessage.
                    args[1] = _customFile;
                    result = _file;
                }
                else if (call.MethodName == "GetDefaultsFromFile")
                {
                    args[1] = _customFile;
                    // Returns the file's text while it exists and an empty string once it is gone,
                    // so a read after the conversion has removed the file still gets a value.
                    result = File.Exists(_file) ? File.ReadAllText(_file) : string.Empty;
                }
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Keeps every added template in Added, in the order added; lookups by name search that
        /// same list, so a template added once is found by name afterwards.
        /// </summary>
        private sealed class LabelTemplatesDb : Db.IDbLabelTemplate
        {
            public readonly List<LabelTemplateEntity> Added = new List<LabelTemplateEntity>();

            /// <summary>
            /// Both list queries return the whole Added list, whatever their argument.
            /// </summary>
            public List<LabelTemplateEntity> GetLabelTemplates(bool userDefinedOnly) { return Added; }
            public List<LabelTemplateEntity> GetLabelTemplatesByCategory(LabelCategoryType categoryType) { return Added; }
            public LabelTemplateEntity GetSingleLabelTemplate(Guid id) { return null; }
            public LabelTemplateEntity GetDefaultQuarorioImageLabel() { return null; }
            public LabelTemplateEntity GetLabelTemplateByName(string name) { return Added.FirstOrDefault(t => t.Name == name); }
            public LabelTemplateEntity GetDefaultQuarorioJobLabel() { return null; }
            public bool AddLabelTemplate(LabelTemplateEntity labelTemplate) { Added.Add(labelTemplate); return true; }
            public bool RemoveLabelTemplate(Guid id) { return true; }
            public bool UpdateLabelTemplate(LabelTemplateEntity labelTemplate) { return true; }
        }

        /// <summary>
        /// A fresh GUID per test instance gives each test its own folder, so runs never see each
        /// other's files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "systemupdate" + Guid.NewGuid().ToString("N"));

        public SystemUpdateTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the backup file the conversion leaves behind.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Serializes a LabelTemplates document with a single Job template named templateName into
        /// the test folder and returns the file's path.
        /// </summary>
        private string Templates(string name, string templateName)
        {
            var templates = new LabelTemplates { Templates = new List<LabelTemplate>() };
            templates.Templates.Add(new LabelTemplate { ID = Guid.NewGuid(), Name = templateName, CategoryType = LabelCategoryType.Job });
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, GenericXmlClassSerializer<LabelTemplates>.SaveXmlToString(templates));
            return path;
        }

        [Fact]
        public void LabelTemplatesOfTheUsersOwnFileAreConvertedToo()
        {
            string file = Templates("LabelTemplates.xml", "Shop Label");
            string customFile = Templates("LabelTemplatesCustom.xml", "My Label");
            var db = new LabelTemplatesDb();

            LabelTemplatesConverter551To552.DoConversion(db, (ICPSystemDefaults)new Defaults(file, customFile).GetTransparentProxy());

            // The main file's template comes first and the custom file's second, so the order in
            // which the two files are read is part of the check.
            Assert.Equal(new[] { "Shop Label", "My Label" }, db.Added.Select(t => t.Name).ToArray());
            // Every converted template, including the one from the main file, must be marked
            // UserDefined.
            Assert.True(db.Added.All(t => t.UserDefined));
            Assert.False(File.Exists(file));
            // The backup name is the custom file's name with "-backup" before the extension:
            // LabelTemplatesCustom.xml gives LabelTemplatesCustom-backup.xml.
            Assert.True(File.Exists(Path.Combine(_dir, "LabelTemplatesCustom-backup.xml")));
        }
    }
}
