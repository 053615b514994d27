/*
 * Attribute that carries the settings for one job-grid column: header text, display position,
 * content alignment, whether it is always visible, and the Type of the comparer used to sort it.
 * The five-argument constructor fills those values, and the seven-argument one chains to it before
 * also recording a resource string identifier and a resource manager Type. Every property simply
 * reads or writes its backing field, with no validation.
 */
namespace QUARORIO.ColorProof.JobGridView
{

    using System;
    using System.Windows.Forms;

    public class JobGridColumnPropertyAtribute : Attribute
   {

      #region Properties

      public bool AlwaysVisible
      {
         get
         {
            return _alwaysVisible;
         }
         set
         {
            _alwaysVisible = value;
         }
      }

      /// <summary>
      /// Holds a Type, not an instance, so a comparer must be created from it elsewhere; both
      /// comparers shown take a column name and sort order in their constructors.
      /// </summary>
      public Type ComparerType
      {
         get
         {
            return _comparer;
         }
         set
         {
            _comparer = value;
         }
      }

      public string ColumnHeaderText
      {
         get
         {
            return _columnHeaderText;
         }
         set
         {
            _columnHeaderText = value;
         }
      }

      /// <summary>
      /// Not range-checked here, so negative or duplicate positions are stored as given.
      /// </summary>
      public int ColumnDisplayIndex
      {
         get
         {
            return _columnDisplayIndex;
         }
         set
         {
            _columnDisplayIndex = value;
         }
      }

      public DataGridViewContentAlignment ContentAlignment
      {
         get
         {
            return _contentAlignment;
         }
         set
         {
            _contentAlignment = value;
         }
      }

      #endregion Properties



      #region Constructors

      public JobGridColumnPropertyAtribute(string columnHeaderText,
                                           int columnDisplayIndex,
                                           Type comparerType,
                                           DataGridViewContentAlignment contentAlignment,
                                           bool alwaysVisible)
      {
         _columnHeaderText = columnHeaderText;
         _columnDisplayIndex = columnDisplayIndex;
         _comparer = comparerType;
         _contentAlignment = contentAlignment;
         _alwaysVisible = alwaysVisible;
      }

      #endregion Constructors



      #region Fields

      private bool _alwaysVisible;

      private int _columnDisplayIndex;

      private string _columnHeaderText;

      private Type _comparer;

      private DataGridViewContentAlignment _contentAlignment;

      #endregion Fields

      
      
      #region Added for translation

      /// <summary>
      /// Stays null unless the seven-argument constructor or the setter assigns it; the same holds
      /// for the resource manager Type below.
      /// </summary>
      private String _resourceStringIdentifier;
      public String ResourceStringIdentifier
      {
          get { return _resourceStringIdentifier; }
          set { _resourceStringIdentifier = value; }
      }

      private Type _resourceManager;
      public Type ResourceManager
      {
          get { return _resourceManager; }
          set { _resourceManager = value; }
      }

      /// <summary>
      /// Chaining runs the five-argument constructor first, so the column settings are set before
      /// the two translation fields.
      /// </summary>
      public JobGridColumnPropertyAtribute(string columnHeaderText, int columnDisplayIndex, Type comparerType,
          DataGridViewContentAlignment contentAlignment, bool alwaysVisible,
          String resourceStringIdentifier, Type resourceManager)
          : this(columnHeaderText, columnDisplayIndex, comparerType, contentAlignment, alwaysVisible)
      {
          _resourceStringIdentifier = resourceStringIdentifier;
          _resourceManager = resourceManager;
      }
      #endregion
   }
}
