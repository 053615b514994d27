/*
 * Stores and reads measurement results in the MeasureResult table, where each row holds its own
 * ID, a frame GUID, an optional strip GUID and a blob. Writing goes through Compress, which puts a
 * two-byte marker in front of the gzip output. Every read path passes the fetched blob through
 * DeCompress, which inflates only data that starts with that marker and returns anything else
 * unchanged. The three read overloads look rows up by frame, by result ID, or by frame and strip.
 * Only the frame-wide read turns exceptions into a result value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.DB;
using System.IO;
using System.IO.Compression;
using System.Data;

namespace QUARORIO.Db.Measurement {
   internal class MeasurementDbUtil {
      /// <summary>
      /// Marker written ahead of the gzip data; DeCompress checks for it to tell compressed blobs
      /// from blobs stored without it, so both kinds go through the same read code.
      /// </summary>
      static readonly byte[] s_signature = { (byte)'G', (byte)'Z' };

      /// <summary>
      /// Inserts one row with a fresh GUID as its ID, so two calls with the same frame and strip
      /// store two rows rather than replacing one. The payload is compressed before storage, and an
      /// insert count of zero or less becomes a localized error result.
      /// </summary>
      public static IQuarorioResult SetMeasureResult(IDbModify accessor, Guid frameID, Guid stripID, byte[] data) {
         QUARORIOTable tbl = new QUARORIOTable("MeasureResult");
         tbl.AddStringColumn("ID", Guid.NewGuid());
         tbl.AddStringColumn("FrameID", frameID);
         // An empty strip GUID leaves the StripID column out of the insert, so the row carries no
         // strip value.
         if(stripID != System.Guid.Empty) {
            tbl.AddStringColumn("StripID", stripID);
         }
         byte[] array = Compress(data);
         tbl.AddBinaryColumn("MeasureResult", array, SqlDbType.Image);
         var rows = accessor.Insert(tbl);
         if(rows <= 0) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_InsertingMeasurementResult);
         }
         return QuarorioResultFactory.GetSuccess();
      }

      /// <summary>
      /// Collects every result stored for a frame, decoded as text. It first selects only the IDs
      /// of matching rows, then runs a second query per ID to fetch that row's blob.
      /// </summary>
      public static IQuarorioResult GetMeasureResult(IDbReadonly selector, Guid frameID, out List<string> measurements) {
         measurements = new List<string>();
         try {
            byte[] buffer = null;
            QUARORIOTable wtbl = new QUARORIOTable("MeasureResult");
            wtbl.AddGuidCondition("FrameID", frameID, Comparasion.equal, true);
            wtbl.AddStringColumn("ID");
            var dataSet = selector.Select(wtbl);
            // No rows is a warning, not an error; the list stays empty.
            if(dataSet.Tables[0].Rows.Count == 0) {
               return QuarorioResultFactory.GetCustomWarning(string.Format(Properties.Resources.Error_NoMeasurementResult, frameID));
            }
            var castHelper = selector.Adaption.FieldCast.Item1;
            foreach(DataRow row in dataSet.Tables[0].Rows) {
               var id = castHelper.Cast<Guid>(row["ID"]);
               var tbl = new QUARORIOTable("MeasureResult");
               tbl.AddGuidCondition("ID", id, Comparasion.equal, true);
               tbl.AddStringColumn("MeasureResult");
               buffer = selector.GetBlobData(tbl);
               // A missing blob stops the loop with an error, and the strings already added remain
               // in measurements.
               if(buffer == null) {
                  return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_GettingMeasurementResult);
               }
               var bytes = DeCompress(buffer);
               // The inflated bytes become a string through the platform default encoding.
               measurements.Add(System.Text.Encoding.Default.GetString(bytes));
            }
         }
         catch(Exception ex) {
            // Any exception from the queries, casts or decompression becomes an error result
            // instead of propagating.
            return QuarorioResultFactory.GetErrorFromException(ex);
         }
         return QuarorioResultFactory.GetSuccess();
      }

      /// <summary>
      /// Looks up one result by its own ID and returns its frame, strip and decompressed payload.
      /// The blob is read first, then a select on the same table object supplies FrameID and
      /// StripID. On every returned failure the out values stay empty or null.
      /// </summary>
      public static IQuarorioResult GetMeasureResult(IDbReadonly selector, Guid resultID, out Guid frameID, out Guid stripID, out byte[] data) {
         frameID = Guid.Empty;
         stripID = Guid.Empty;
         data = null;
         QUARORIOTable tbl = new QUARORIOTable("MeasureResult");
         tbl.AddGuidCondition("ID", resultID, Comparasion.equal, true);
         tbl.AddStringColumn("MeasureResult");
         var buffer = selector.GetBlobData(tbl);
         if(buffer == null) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_GettingMeasurementResult);
         }
         tbl.AddStringColumn("FrameID");
         tbl.AddStringColumn("StripID");
         var dataSet = selector.Select(tbl);
         if(dataSet.Tables[0].Rows.Count == 0) {
            return QuarorioResultFactory.GetCustomWarning(string.Format(Properties.Resources.Error_NoMeasurementResult, resultID));
         }
         // More than one row for a single ID is reported as an error rather than picking one.
         if(dataSet.Tables[0].Rows.Count > 1) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_GettingMeasurementResult);
         }
         var castHelper = selector.Adaption.FieldCast.Item1;
         frameID = castHelper.Cast<Guid>(dataSet.Tables[0].Rows[0]["FrameID"]);
         // StripID is read as nullable because inserts without a strip leave it unset; null comes
         // back as Guid.Empty, the same value SetMeasureResult treats as no strip.
         var s = castHelper.Cast<Guid?>(dataSet.Tables[0].Rows[0]["StripID"]);
         stripID = s ?? System.Guid.Empty;
         data = DeCompress(buffer);
         return QuarorioResultFactory.GetSuccess();

      }

      /// <summary>
      /// Fetches the payload for a frame, narrowed by strip only when stripID is not empty; with an
      /// empty stripID the only condition is FrameID.
      /// </summary>
      public static IQuarorioResult GetMeasureResult(IDbReadonly selector, Guid frameID, Guid stripID, out byte[] data) {
         data = null;
         QUARORIOTable tbl = new QUARORIOTable("MeasureResult");
         tbl.AddGuidCondition("FrameID", frameID, Comparasion.equal, true);
         if(stripID != System.Guid.Empty) {
            tbl.AddGuidCondition("StripID", stripID, Comparasion.equal, true);
         }
         tbl.AddStringColumn("MeasureResult");
         var buffer = selector.GetBlobData(tbl);
         if(buffer == null) {
            return QuarorioResultFactory.GetCustomError(Properties.Resources.Error_GettingMeasurementResult);
         }
         data = DeCompress(buffer);
         return QuarorioResultFactory.GetSuccess();
      }

      /// <summary>
      /// Output is the two marker bytes followed by the gzip stream. The GZipStream leaves the
      /// MemoryStream open and is disposed before ToArray, so its final block is already in memory.
      /// </summary>
      static byte[] Compress(byte[] data) {
         byte[] bytes = null;
         using(MemoryStream memory = new MemoryStream()) {
            memory.Write(s_signature, 0, s_signature.Length);
            using(var stream = new GZipStream(memory, CompressionMode.Compress, leaveOpen/*don't close underlying Stream*/: true)) {
               stream.Write(data, 0, data.Length);
            }
            // ToArray still returns the contents after the MemoryStream is closed.
            memory.Close();
            bytes = memory.ToArray();
         }
         return bytes;
      }

      /// <summary>
      /// Returns the inflated bytes when the input starts with the marker, otherwise the input
      /// array itself.
      /// </summary>
      static byte[] DeCompress(byte[] data) {
         byte[] bytes = null;
         using(MemoryStream memory = new MemoryStream(data)) {
            byte[] signature = new byte[s_signature.Length];
            // Input shorter than the marker, including an empty array, reads fewer bytes and
            // counts as not compressed.
            var compressed = memory.Read(signature, 0, signature.Length) == s_signature.Length;
            for(int i = 0; i < s_signature.Length; i++) {
               if(signature[i] != s_signature[i]) {
                  compressed = false;
               }
            }
            if(compressed) {
               // The stream already sits just past the marker, so the gzip reader starts at the
               // compressed data.
               using(var stream = new GZipStream(memory, CompressionMode.Decompress, leaveOpen/*don't close underlying Stream*/: true)) {
                  using(MemoryStream mem = new MemoryStream()) {
                     stream.CopyTo(mem);
                     mem.Close();
                     bytes = mem.ToArray();
                  }
               }
            }
            else {
               // Unmarked data comes back as the same array instance, not a copy.
               bytes = data;
            }
         }
         return bytes;

      }
   }
}
