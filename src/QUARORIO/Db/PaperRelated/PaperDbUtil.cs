/*
 * Reads paper data from the PaperSize and PaperType tables by ID. Both methods select rows with an
 * equality condition on ID, treat a null data set or an empty result as a generic database error,
 * and convert columns through the selector's field cast helper. If more than one row matches, only
 * the first is read.
 */
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Linq;

namespace QUARORIO.Db.PaperRelated {
   public class PaperDbUtil {
      /// <summary>
      /// Holder for one PaperSize row as filled by GetPaperSize; paperSizeID is the ID that was
      /// queried, not a value read back from the row.
      /// </summary>
      public class DbPaper {
         public Guid paperSizeID;
         public bool paperRoll;
         public double paperWidth;
         public double paperHeight;
         public Guid paperUnit;
      }
      /// <summary>
      /// On error paper stays null; on success it is a new object with Roll cast to bool, Width and
      /// Height to double and Unit to a Guid.
      /// </summary>
      public static IQuarorioResult GetPaperSize(IDbReadonly selector, Guid paperSizeID, out DbPaper paper) {
         paper = null;
         QUARORIOTable tbl = new QUARORIOTable("PaperSize");
         tbl.AddGuidCondition("ID", paperSizeID, Comparasion.equal, true/*onlyWhere*/);
         tbl.AddNumericColumn("Roll");
         tbl.AddNumericColumn("Width");
         tbl.AddNumericColumn("Height");
         tbl.AddStringColumn("Unit");
         var dataSet = selector.Select(tbl);
         if (dataSet == null || dataSet.Tables[0].Rows.Count == 0) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_DatabaseError);
         }
         var castHelper = selector.Adaption.FieldCast.Item1;
         var row = dataSet.Tables[0].Rows[0];
         paper = new DbPaper() {
            paperSizeID = paperSizeID,
            paperRoll = castHelper.Cast<bool>(row["Roll"]),
            paperWidth = castHelper.Cast<double>(row["Width"]),
            paperUnit = castHelper.Cast<Guid>(row["Unit"]),
            paperHeight = castHelper.Cast<double?>(row["Height"]) ?? 0 // if null, default value
         };
         return QuarorioResultFactory.GetSuccess();
      }


      /// <summary>
      /// The flag passed by ref is left unchanged when the lookup fails. On success it is true
      /// exactly when the UserDefined column casts to false.
      /// </summary>
      public static IQuarorioResult IsQUARORIOPaper(IDbReadonly selector, Guid paperTypeID, ref bool isQUARORIOPaper) {
         QUARORIOTable tbl = new QUARORIOTable("PaperType");
         tbl.AddGuidCondition("ID", paperTypeID, Comparasion.equal, true/*onlyWhere*/);
         tbl.AddNumericColumn("UserDefined");
         var dataSet = selector.Select(tbl);
         if (dataSet == null || dataSet.Tables[0].Rows.Count == 0) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_DatabaseError);
         }
         var row = dataSet.Tables[0].Rows[0];
         var castHelper = selector.Adaption.FieldCast.Item1;
         isQUARORIOPaper = !castHelper.Cast<bool>(row["UserDefined"]);
         return QuarorioResultFactory.GetSuccess();
      }

   }
}
