/*
 * Records which files make up a job frame and keeps the File and FileImage tables in step with an
 * image tree. CollectUrls walks an image and its image children into a url-to-ImageExtract map.
 * UpdateFilesForFrame then loads the existing File rows and their FileImage link for the frame
 * into a FileImagePersistanceModel. The model flags what each url needs, and the writes run in a
 * fixed order: File inserts, then FileImage links, then the status and post-action update. The
 * remaining helpers delete links or files, set a file's status by url, and list a frame's urls or
 * a file's frame IDs.
 */
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Network;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Db.JobTree
{
    public class FileDbUtil
    {
		/// <summary>
		/// Snapshot of one image's path, page and timestamps. The timestamps are truncated so that
		/// near-identical times compare equal.
		/// </summary>
		public class ImageExtract
		{
			public string FilePathName;
			public DateTime Created;
			public DateTime Modified;
			public string Page;

			/// <summary>
			/// Page comes from the first FileInfoList entry, or is 0 when the list is null or
			/// empty.
			/// </summary>
			public ImageExtract(IImage image)
			{
				ISourceImageDescription desc = image.SourceImageDescription;
				int page = 0;
				IList<IFileInfo> list = desc.FileInfoList;
				if (list != null && list.Count > 0)
				{
					page = list[0].PageNumber;
				}
				Init(image.FilePathName, desc.Created.Ticks, desc.LastChanged.Ticks, page);
			}

			public ImageExtract(string filePathName, long lCreatedTime, long lLastModifiedTime, int pageNumber)
            {
				Init(filePathName, lCreatedTime, lLastModifiedTime, pageNumber);
            }

			private void Init(string filePathName, long lCreatedTime, long lLastModifiedTime, int pageNumber)
            {
				FilePathName = filePathName;
				Page = pageNumber.ToString();
				// 100000 ticks are 10 ms, because a tick is 100 ns. For example,
				// 637000000012345678 / 100000 = 6370000000123, and multiplying back gives
				// 637000000012300000, which drops the last 45678 ticks.
				const int SEC_TICKS = 100000;
				// they may vary slightly, so truncate them to a coarser resolution
				lCreatedTime /= SEC_TICKS;
				lCreatedTime *= SEC_TICKS;
				lLastModifiedTime /= SEC_TICKS;
				lLastModifiedTime *= SEC_TICKS;
				Created = new DateTime(lCreatedTime);
				Modified = new DateTime(lLastModifiedTime);
			}
		}

		/// <summary>
		/// Per-url view of the File rows and their frame link. It is filled from the database
		/// through AddPersistencyData, then EvaluateRequiredActions sets the flags, and the Get
		/// methods feed the writes.
		/// </summary>
		private class FileImagePersistanceModel
		{
			public class Item
			{
				public Guid FileID;
				public string Url;
				public Guid FileImageID;
				public string PostAction;
				public FileStatus Status;
				public bool NeedsFileInsert;
				public bool NeedsFileImageInsert;
				public bool NeedsFileUpdate;
				public ImageExtract ImageData;
			}

			private readonly Guid _frameId;
			private readonly string _targetPostAction;
			private readonly bool _setFilesNewToFinish;
			private readonly Dictionary<string, Item> _data = new Dictionary<string, Item>();

			public FileImagePersistanceModel(Guid frameID, string targetPostAction, bool setFilesNewToFinish)
			{
				_frameId = frameID;
				_targetPostAction = targetPostAction;
				_setFilesNewToFinish = setFilesNewToFinish;
			}

			public void AddPersistencyData(Guid fileID, string url, Guid fileImageID, string postAction, FileStatus status)
			{
				// Keyed by url, so a later row with the same url replaces an earlier one.
				_data[url] = new Item() { FileID = fileID, Url = url, FileImageID = fileImageID, PostAction = postAction, Status = status };
			}

			/// <summary>
			/// Must run after every AddPersistencyData call, because urls missing from _data at
			/// that point are treated as new files.
			/// </summary>
			public void EvaluateRequiredActions(IDictionary<string, ImageExtract> imageByUrl)
			{
				foreach(KeyValuePair<string, ImageExtract> entry in imageByUrl)
				{
					Item persistenceItem;
					if (!_data.TryGetValue(entry.Key, out persistenceItem))
					{
						// A new item has a null PostAction. When a target post action is set, the
						// second loop therefore flags it for update, and that update can only hit
						// the row after InsertFiles has created it.
						persistenceItem = new Item() { FileID = Guid.NewGuid(), Url = entry.Key, NeedsFileInsert = true, Status = TargetFileStatus };
						_data.Add(entry.Key, persistenceItem);
					}
					// An empty FileImageID means no link row was loaded for this frame, so one
					// must be inserted.
					persistenceItem.NeedsFileImageInsert = persistenceItem.FileImageID == Guid.Empty;
					persistenceItem.ImageData = entry.Value;
				}
				// Runs over every item, including database rows whose url is not in imageByUrl;
				// those items keep a null ImageData.
				foreach (Item persistenceItem in _data.Values)
				{
					persistenceItem.NeedsFileUpdate = false;
					// With setFilesNewToFinish, new items already carry Finished, so only existing
					// New rows are flagged here.
					if (_setFilesNewToFinish && persistenceItem.Status == FileStatus.New)
					{
						persistenceItem.NeedsFileUpdate = true;
					}
					if (PropagatePostActionValue && persistenceItem.PostAction != _targetPostAction)
					{
						persistenceItem.NeedsFileUpdate = true;
					}
				}
			}

			public Guid FrameID => _frameId;

			public string TargetPostAction => _targetPostAction;

			public FileStatus TargetFileStatus
			{
				get
				{
					// This is the status given to new rows and the target status passed to the
					// bulk update.
					return _setFilesNewToFinish ? FileStatus.Finished : FileStatus.New;
				}
			}

			public bool NeedsFileInsert => _data.Values.Any(x => x.NeedsFileInsert);

			public bool NeedsFileImageInsert => _data.Values.Any(x => x.NeedsFileImageInsert);

			public bool NeedsFileUpdate => _data.Values.Any(x => x.NeedsFileUpdate);

			/// <summary>
			/// A null or empty target leaves post actions untouched.
			/// </summary>
			public bool PropagatePostActionValue	=> !string.IsNullOrEmpty(_targetPostAction);
			
			public IEnumerable<Item> GetFilesForInsert()
			{
				return _data.Values.Where(x => x.NeedsFileInsert);
			}

			public IEnumerable<Item> GetFileImagesForInsert()
			{
				return _data.Values.Where(x => x.NeedsFileImageInsert);
			}

			public IEnumerable<Item> GetFilesForUpdate()
			{
				return _data.Values.Where(x => x.NeedsFileUpdate);
			}
		}

        /// <summary>
        /// Deletes every FileImage row whose Image column equals frameID. A null accessor or empty
        /// frame ID yields an error wrapping ArgumentNullException.
        /// </summary>
        public static IQuarorioResult RemoveFileImages(IDbModify accessor, Guid frameID)
        {
            if ((accessor == null) || (frameID == Guid.Empty))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            QUARORIOTable table = new QUARORIOTable("FileImage");
            table.AddGuidCondition("Image", frameID, Comparasion.equal, false);
            // Zero deleted rows still count as success; only a negative count is an error.
            if (accessor.Delete((IQuarorioTable)table) < 0)
            {
                return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
            }
            return QuarorioResultFactory.GetSuccess();
		}
		
		/// <summary>
		/// Unlike RemoveFileImages, zero updated rows, meaning no file with that url, is reported
		/// as an error.
		/// </summary>
		public static IQuarorioResult SetFileStateForName(IDbModify accessor, string filePathName, FileStatus state)
		{
			QUARORIOTable table = new QUARORIOTable("File");
			table.AddStringCondition("URL", filePathName, Comparasion.equal, true);
			table.AddNumericColumn("Status", (int)state);
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			if (accessor.Update((IQuarorioTable)table) <= 0)
			{
				result = QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
            }			
			return result;
		}

		/// <summary>
		/// Zero deleted rows is an error here.
		/// </summary>
		public static IQuarorioResult RemoveFile(IDbModify accessor, string url)
		{
			QUARORIOTable table = new QUARORIOTable("File");
			table.AddStringCondition("URL", url, Comparasion.equal, true);
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			if (accessor.Delete((IQuarorioTable)table) <= 0)
			{
				result = QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			return result;
		}

		/// <summary>
		/// Same delete as RemoveFile, but the result is ignored.
		/// </summary>
		public static void TryRemoveFile(IDbModify accessor, string url)
		{
			QUARORIOTable table = new QUARORIOTable("File");
			table.AddStringCondition("URL", url, Comparasion.equal, true);
			accessor.Delete((IQuarorioTable)table);
		}

		/// <summary>
		/// Each write step runs only when the model flags work for it. The first failing step
		/// returns Error_WriteFileInfo without running the later ones.
		/// </summary>
		public static IQuarorioResult UpdateFilesForFrame(IDbModify accessor, Guid frameID, IDictionary<string, ImageExtract> imageByUrl, string postAction, bool setFilesNewToFinish)
		{
			FileImagePersistanceModel model = GetFilesAndImagesByMultipleUrl(accessor, imageByUrl.Keys, frameID, postAction, setFilesNewToFinish);
			if (model == null)
			{
				return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			// Must come before the Needs checks, which read the flags this call sets.
			model.EvaluateRequiredActions(imageByUrl);
			if (model.NeedsFileInsert && !InsertFiles(accessor, model))
			{
				return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			if (model.NeedsFileImageInsert && !CombineFiles(accessor, model))
			{
				return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			// here we can AND SHOULD call it after inserting
			if (model.NeedsFileUpdate && !UpdateFilePostAction(accessor, model))
			{
				return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Looks up an existing file by url and, if found, returns its ID through fileID. The frame
		/// is Guid.Empty and no link is inserted. An existing row is seeded with postAction itself,
		/// so it is never flagged for update. Only a newly inserted row, which starts with no post
		/// action, receives postAction through the later update, and only when postAction is
		/// non-empty.
		/// </summary>
		public static IQuarorioResult RegisterFileForUnitTestOnly(IDbModify accessor, FolderShareUtility folderUtil, string fileName, long createdTime, long lastModifiedTime, string postAction, ref Guid fileID)
		{
			string url = folderUtil.GetURLFromPath(fileName);
			Guid oldFileID = Guid.Empty;

			QUARORIOTable table = new QUARORIOTable("File");
			table.AddStringCondition("URL", url, Comparasion.equal, true);
			table.AddStringColumn("ID");

			DataSet dsIDs = accessor.Select((IQuarorioTable)table);
			// If no row matches, fileID keeps the caller's value unless an insert follows.
			if (dsIDs != null && dsIDs.Tables[0].Rows.Count > 0)
			{
				IDbField2Model chelper = accessor.Adaption.FieldCast.Item1;
				fileID = oldFileID = chelper.Cast<Guid>(dsIDs.Tables[0].Rows[0]["ID"]);
			}
			var model = new FileImagePersistanceModel(Guid.Empty, postAction, false);
			if (oldFileID != Guid.Empty)
			{
				model.AddPersistencyData(oldFileID, url, Guid.Empty, postAction, FileStatus.New);
			}
			var img = new ImageExtract(fileName, createdTime, lastModifiedTime, 0);
			var imageByUrl = new Dictionary<string, ImageExtract>()
			{
				{ url, img }
			};
			model.EvaluateRequiredActions(imageByUrl);
			if (model.NeedsFileInsert)
			{
				// The new ID is taken before the insert, so the caller sees it even when the
				// insert fails.
				fileID = model.GetFilesForInsert().First().FileID;
				if (!InsertFiles(accessor, model))
				{
					return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
				}
			}
			// here we can AND SHOULD call it after inserting
			if (model.NeedsFileUpdate && !UpdateFilePostAction(accessor, model))
			{
				return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// One FolderShareUtility serves the whole walk and is disposed afterwards.
		/// </summary>
		public static IDictionary<string, ImageExtract> CollectUrls(IImage imageDef)
		{
			var result = new Dictionary<string, ImageExtract>();
			using (var folderUtil = new FolderShareUtility())
			{
				CollectUrlsRec(folderUtil, imageDef, result);
			}
			return result;
		}

		/// <summary>
		/// Returns the URL column of the frame's files. The list is empty when the select yields
		/// null or no rows.
		/// </summary>
		public static List<string> GetFileNamesForFrame(IDbReadonly selector, Guid frameID)
		{
			var list = new List<string>();
			DataSet dsFileInfo = selector.Select(ExtraDAL.GetFilesForFrame(selector.Adaption, frameID));

			if (dsFileInfo == null || dsFileInfo.Tables[0].Rows.Count == 0)
			{
				return list;
			}

			var adapter = selector.Adaption.FieldCast.Item1;

			foreach (DataRow dr in dsFileInfo.Tables[0].Rows)
			{
				list.Add(adapter.Cast<string>(dr["URL"]));
			}

			return list;
		}

		/// <summary>
		/// Returns the ID column of the frames tied to filePath. The list is empty when there are
		/// no rows.
		/// </summary>
		public static List<Guid> GetRelatedFrameIDs(IDbReadonly selector, string filePath)
		{
			var list = new List<Guid>();
			DataSet dsFileInfo = selector.Select(ExtraDAL.GetFramesForFile(selector.Adaption, filePath));

			if (dsFileInfo == null || dsFileInfo.Tables[0].Rows.Count == 0)
			{
				return list;
			}

			var adapter = selector.Adaption.FieldCast.Item1;

			foreach (DataRow dr in dsFileInfo.Tables[0].Rows)
			{
				list.Add(adapter.Cast<Guid>(dr["ID"]));
			}

			return list;
		}

		/// <summary>
		/// Builds the model from a single select that reads every row through a reader callback.
		/// Returns null when Select reports failure.
		/// </summary>
		private static FileImagePersistanceModel GetFilesAndImagesByMultipleUrl(IDbModify accessor, IEnumerable<string> urls, Guid frameID, string targetPostAction, bool setFilesNewToFinish)
		{
			var model = new FileImagePersistanceModel(frameID, targetPostAction, setFilesNewToFinish);
			var statement = ExtraDAL.FileDAL.GetSelectFilesAndImagesByMultipleUrl(accessor.Adaption, urls, frameID);
			if (accessor.Select(statement, new ProcessRowDelegate((DbDataReader reader) =>
			{
				int fileIDIndex = reader.GetOrdinal("ID");
				int urlIndex = reader.GetOrdinal("Url");
				int statusIndex = reader.GetOrdinal("Status");
				int postActionIndex = reader.GetOrdinal("PostAction");
				int fileImageIdIndex = reader.GetOrdinal("FileImageID");

				while (reader.Read())
				{
					// A null PostAction stays null, and a null FileImageID becomes Guid.Empty,
					// which later means a link must be inserted.
					string postAction = reader.IsDBNull(postActionIndex) ? null : reader.GetString(postActionIndex);
					Guid fileImageID = reader.IsDBNull(fileImageIdIndex) ? Guid.Empty : reader.GetGuid(fileImageIdIndex);
					FileStatus status = (FileStatus)reader.GetInt32(statusIndex);
					model.AddPersistencyData(reader.GetGuid(fileIDIndex), reader.GetString(urlIndex), fileImageID, postAction, status);
				}
				return true;
			})))
			{
				return model;
			}
			return null;
		}

		/// <summary>
		/// Sends one bulk update for all flagged file IDs, passing New and TargetFileStatus. The
		/// post-action overload is used only when a target post action is set. Zero affected rows
		/// counts as failure.
		/// </summary>
		private static bool UpdateFilePostAction(IDbModify accessor, FileImagePersistanceModel model)
		{
			IEnumerable<Guid> fileIDsForUpdate = model.GetFilesForUpdate().Select(x => x.FileID);
			var updateMultipleFilesstatement =
				model.PropagatePostActionValue ?
				ExtraDAL.FileDAL.GetUpdateMultipleFilesStatement(accessor.Adaption, fileIDsForUpdate,
					model.TargetPostAction,
					FileStatus.New,
					model.TargetFileStatus) :
				ExtraDAL.FileDAL.GetUpdateMultipleFilesStatement(accessor.Adaption, fileIDsForUpdate,
					FileStatus.New,
					model.TargetFileStatus);
			return accessor.Update(updateMultipleFilesstatement) > 0;
		}

		/// <summary>
		/// Issues one insert per new file and stops at the first one that affects no row. ImageData
		/// is set on every insert candidate, because those items come from imageByUrl.
		/// </summary>
		private static bool InsertFiles(IDbModify accessor, FileImagePersistanceModel model)
		{
			var fileParameters = new ExtraDAL.FileDAL.InsertParameters(accessor.Adaption);
			foreach (var persistenceItem in model.GetFilesForInsert())
			{
				var statement = fileParameters.Bind(persistenceItem.FileID,
					persistenceItem.Url,
					persistenceItem.ImageData.Created,
					persistenceItem.ImageData.Modified,
					persistenceItem.Status,
					persistenceItem.PostAction);
				if (accessor.Insert(statement) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Depth-first walk. A later image with the same url overwrites the earlier entry. Children
		/// that are not IImage are skipped together with their subtrees.
		/// </summary>
		private static void CollectUrlsRec(FolderShareUtility folderUtil, IImage imageDef, IDictionary<string, ImageExtract> urlsToImage)
		{
			string fileName = imageDef.FilePathName;
			if (!string.IsNullOrEmpty(fileName))
			{
				string url = folderUtil.GetURLFromPath(fileName);
				urlsToImage[url] = new ImageExtract(imageDef);
            }
			foreach (IJobElement child in imageDef.ReadOnlyChildsList)
			{
				var childImage = child as IImage;
				if (childImage != null)
				{
					CollectUrlsRec(folderUtil, childImage, urlsToImage);
				}
			}
		}

		/// <summary>
		/// Inserts one link per flagged file, using the page from its ImageData.
		/// </summary>
		private static bool CombineFiles(IDbModify accessor, FileImagePersistanceModel model)
		{
			foreach(FileImagePersistanceModel.Item fim in model.GetFileImagesForInsert())
            {
				var statement = ExtraDAL.FileDAL.GetInsertIfNeededStatement(accessor.Adaption, model.FrameID, fim.FileID, fim.ImageData.Page);
				// Only a negative result fails; zero affected rows is accepted here, unlike in
				// InsertFiles.
				if (accessor.Insert(statement) < 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
