/*
 * Finds stored label templates whose content types match a label's enabled elements. Templates are
 * loaded by category and narrowed by context. Each template's XML is deserialized into a list of
 * LabelContentType, and Jobname entries are ignored on both sides before comparing. The other
 * classes are XML-serializable holders for templates and label types. Their serialization hooks
 * are empty, and LabelTemplate.Clone copies the Labels list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Label
{
	public class LabelMatcher
	{
		/// <summary>
		/// Returns the first match in the order the database gives; null when nothing matches or no
		/// templates exist. With getContextBasedTemplates false, only templates whose ContextId is
		/// empty are considered.
		/// </summary>
		public static LabelTemplateEntity GetFirstMatchingTemplate(IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType, ILabel label, bool getContextBasedTemplates)
		{
			List<LabelTemplateEntity> templates = dbLabelTemplate.GetLabelTemplatesByCategory(labelCategoryType); 

			if (templates != null && templates.Count > 0)
			{
				foreach (LabelTemplateEntity template in templates)
				{
					if (getContextBasedTemplates || template.ContextId == Guid.Empty)
					{
						// The template XML is deserialized again on every call. Dropping Jobname
						// on both sides lets a label that shows the job name match a template that
						// lacks it.
						if (LabelsAreIdenticalByContent(GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(template.LabelTemplateXml).Where(x=> x != LabelContentType.Jobname), label.EnabledLabelElements.Where(labelElement => labelElement.Type.LabelContentType!=LabelContentType.Jobname)))
						{
							return template;
						}
					}
				}
			}

			return null;
		}


		/// <summary>
		/// Same filter as GetFirstMatchingTemplate, but it collects every match and returns an
		/// empty list rather than null.
		/// </summary>
		public static List<LabelTemplateEntity> GetAllMatchingTemplates(IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType, ILabel label, bool getContextBasedTemplates)
		{
			
			List<LabelTemplateEntity> result = new List<LabelTemplateEntity>();

			List<LabelTemplateEntity> templates = dbLabelTemplate.GetLabelTemplatesByCategory(labelCategoryType);

			if (templates != null && templates.Count > 0)
			{
				foreach (LabelTemplateEntity template in templates)
				{
					if (getContextBasedTemplates || template.ContextId == Guid.Empty)
					{
						if (LabelsAreIdenticalByContent(GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(template.LabelTemplateXml).Where(x=> x != LabelContentType.Jobname), label.EnabledLabelElements.Where(labelElement => labelElement.Type.LabelContentType != LabelContentType.Jobname)))
						{
							result.Add(template);
						}
					}
				}
			}

			return result;
		}

		
		/// <summary>
		/// Requires equal counts and every label element's content type to appear in the template
		/// list. Duplicates are not counted: template [A,B] against label [A,A] returns true, while
		/// template [A,A] against label [A,B] returns false.
		/// </summary>
		private static bool LabelsAreIdenticalByContent(IEnumerable<LabelContentType> listOfCheckedItems, IEnumerable<ILabelElement> listOfLabelElements)
		{
			if(listOfCheckedItems.Count() != listOfLabelElements.Count())
				return false;

			return listOfLabelElements.All(labelElement => listOfCheckedItems.Contains(labelElement.ContentType));
		}
	}


	/// <summary>
	/// Serializes as a RootTemplates element holding its list under LabelTemplates.
	/// </summary>
	[Serializable(), global::System.Xml.Serialization.XmlRootAttribute("RootTemplates")]
	public class LabelTemplates : QUARORIO.Util.Interfaces.ISerializeEventProvider
	{
		private List<LabelTemplate> _templates;

		#region ISerializeEventProvider
		public void AfterDeserialization()
		{
		}

		public void BeforeSerialization()
		{
		}

		public void AfterSerialization()
		{
		}
		#endregion

		[global::System.Xml.Serialization.XmlArray("LabelTemplates")]
		public List<LabelTemplate> Templates
		{
			get { return _templates; }
			set { _templates = value; }
		}
	}



	[Serializable]
	public class LabelTemplate : QUARORIO.Util.Interfaces.ISerializeEventProvider, ICloneable 
	{
		private Guid _id;
		private string _name;
		/// <summary>
		/// Initialized so a new template has an empty list, not null; the setter can still assign
		/// null.
		/// </summary>
		private List<LabelContentType> _labels = new List<LabelContentType>();
		private string _commentText;
		private string _logoImagePathName;
		private bool _isCustom;
		private LabelCategoryType _categoryType;
		

		#region ISerializeEventProvider
		public void AfterDeserialization()
		{
		}

		public void BeforeSerialization()
		{
		}

		public void AfterSerialization()
		{
		}
		#endregion

		public Guid ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public LabelCategoryType CategoryType
		{
			get { return _categoryType; }
			set { _categoryType = value; }
		}

		/// <summary>
		/// Written as a Labels element with one ContentType child per entry.
		/// </summary>
		[global::System.Xml.Serialization.XmlArray("Labels"), global::System.Xml.Serialization.XmlArrayItem("ContentType")]
		public List<LabelContentType> Labels
		{
			get { return _labels; }
			set { _labels = value; }
		}
		
		/// <summary>
		/// This and the next two XmlIgnore properties are not saved, while ID, Name, CategoryType
		/// and Labels are.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		public string CommentText
		{
			get { return _commentText; }
			set { _commentText = value; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public string LogoImagePathName
		{
			get { return _logoImagePathName; }
			set { _logoImagePathName = value; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public bool IsCustom
		{
			get { return _isCustom; }
			set { _isCustom = value; }
		}

		#region ICloneable
		/// <summary>
		/// A new Labels list is built, so adding to the clone's list leaves the original unchanged.
		/// A null _labels makes the List constructor throw ArgumentNullException.
		/// </summary>
		public object Clone()
		{
			LabelTemplate labelTemplate = new LabelTemplate
			{
				CategoryType = _categoryType,
				CommentText = _commentText,
				ID = _id,
				Labels = new List<LabelContentType>(_labels),
				LogoImagePathName = _logoImagePathName,
				Name = _name,
				IsCustom = _isCustom
			};

			return labelTemplate;
		}
		#endregion ICloneable
	}


	/// <summary>
	/// Groups four enum values that XmlSerializer writes as ShowType, ContentType, GroupType and
	/// CategoryType elements.
	/// </summary>
	[Serializable, global::System.Xml.Serialization.XmlRootAttribute("LabelType")]
	public class LabelType
	{
		#region Fields

		private LabelShowType _show;
		private LabelContentType _content;
		private LabelGroupType _group;
		private LabelCategoryType _category;
		#endregion

		#region Constructor

		public LabelType()
		{
		}

		public LabelType(LabelShowType show,
						 LabelContentType content,
						 LabelGroupType group,
						 LabelCategoryType category)
		{
			_show = show;
			_content = content;
			_group = group;
			_category = category;
		}

		/// <summary>
		/// Copies the four values one by one; a null source throws NullReferenceException.
		/// </summary>
		public LabelType(LabelType source)
		{
			_show = source._show;
			_content = source._content;
			_group = source._group;
			_category = source._category;
		}
		#endregion

		#region Properties

		[global::System.Xml.Serialization.XmlElement("ShowType")]
		public LabelShowType LabelShowType
		{
			get { return _show; }
			set { _show = value; }
		}

		[global::System.Xml.Serialization.XmlElement("ContentType")]
		public LabelContentType LabelContentType
		{
			get { return _content; }
			set { _content = value; }
		}

		[global::System.Xml.Serialization.XmlElement("GroupType")]
		public LabelGroupType LabelGroupType
		{
			get { return _group; }
			set { _group = value; }
		}

		[global::System.Xml.Serialization.XmlElement("CategoryType")]
		public LabelCategoryType LabelCategoryType
		{
			get { return _category; }
			set { _category = value; }
		}
		#endregion
	}
}
