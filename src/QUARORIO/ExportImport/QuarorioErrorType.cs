/*
 * Error codes for hot-folder configuration, job processing, mail, logging, XSLT and XMP handling,
 * and server communication, with NoError meaning success. No member has an explicit number, so
 * each takes its position counting from zero: NoError is 0 and is the enum's default, and
 * FolderNotAvailable is 1. Inserting or reordering members shifts every later value, which matters
 * wherever these codes are stored or compared as integers.
 */
namespace QUARORIO.ExportImport
{
    public enum QuarorioErrorType
    {
        NoError,
        FolderNotAvailable,
        ConfigFileNotAvailable,
        ConfigFileNotValid,
        ErrorFolderNotAvaliable,
        ErrorWhileMovingProcessingFile,
        HotFolderNotDefined,
        HotFolderNotAvailable,
        XmlLoadingError,
        XmlInvalid,
        ImageDirectoryNotDefined,
        ImageDirectoryNotAvailable,
        /// <summary>
        /// Each configured path has a NotDefined and a NotAvailable member, so a missing setting is
        /// kept apart from a missing folder or file.
        /// </summary>
        JobticketDirectoryNotDefined,
        JobticketDirectoryNotAvailable,
        JobticketXsltNotDefined,
        JobticketXsltNotAvailable,
        MetadataXsltNotDefined,
        MetadataXsltNotAvailable,
        BkpFolderNotAvailable,
        ErrorFolderPathNotAvailable,
        ErrorFolderPathNotCorrect,
        MailXsltNotAvailable,
        LogXsltNotAvailable,
        LogFolderNotAvailable,
        LogDataNotNotAvailable,
        LogFilePathNotFound,
        OutputServiceClassNotInConfig,
        OutputServiceClassIsNotRecognized,
        OutputServiceCouldNotBeStarted,
        OutputServiceTagNotInConfig,
        ImageNameRegexNotValid,
        JobticketNameRegexNotValid,
        NoErrorOutServiceTemplate,
        ErrorOutServiceTemplateNotValid,
        CouldNotWriteTemplates,
        CouldNotWriteGlobals,
        /// <summary>
        /// Mail setup codes: sender, reply-to, SMTP server, port, user name, password and recipient
        /// each have their own not-set value.
        /// </summary>
        MailFromNotSet,
        MailReplyToNotSet,
        SmtpServerAddressNotSet,
        SmtpPortNotSet,
        SmtpPortNotValid,
        SmtpUserNameNotSet,
        SmtpPasswordNotSet,
        MailToNotSet,
        EmailReplyAddressNotSet,
        EmailNotSent,
        SubjectNotSet,
        NoLogDataAvaliable,
        NoFileNameForLog,
        NoScriptToExecute,
        ScriptFailedToExecute,
        EmailSendingFailed,
        /// <summary>
        /// XSL loading and transformation failures are kept separate from the case where the
        /// processing file could not be accessed.
        /// </summary>
        XslFailedToLoad,
        XslTransformationFailed,
        XslTransformationFailedUnauthorizedAccessToProcessingFile,
        InvalidEmailAddress,
        InvalidEmailXPathData,
        JobNotFound,
        JobCouldNotOpenInputFile,
        JobNoImageDirectories,
        JobNoMatchTicketFound,
        JobNoMatchImageFound,
        JobImageAndTicketExtractionFailed,
        HotFolderCouldNotBeStarted,

        /// <summary>
        /// Job-level codes: naming regex results, empty source or target names, file and ticket
        /// access, backup folder failures and XMP metadata failures.
        /// </summary>
        JobImageNameIsNotRegular,
        JobJobticketNameIsNotRegular,
        JobImageSourceNameIsEmpty,
        JobTicketSourceNameIsEmpty,
        JobTicketTargetNameIsEmpty,
        JobImageTargetNameIsEmpty,
        JobFailedReadingFileForProcessing,
        JobImageNameRegularExpressionDoesntExists,
        JobTicketNameRegularExpressionDoesntExists,
        JobImageSourceResultStringDoesntExists,
        JobTicketSourceResultStringDoesntExists,
        JobTicketTargetResultStringDoesntExists,
        JobNoJobticketDirectories,
        JobImageTargetResultStringDoesntExists,
        JobProcessingFileAccessingError,
        JobTicketAccessingError,
        JobAccessingError,
        BkpFileAccessingError,
        BkpFolderDoesntExist,
        BkpFolderCreatingError,
        JobImageFromTicketXpathDoesntExists,
        JobImageFromTicketXpathInvalidExpression,
        JobticketInvalidXml,
        JobImagesCollectionIsEmpty,
        XmpInitializationFailed,
        XmpFailedToOpenFile,
        XmpDoesNotContainMetadata,
        CleanUpInvalidXPathExpresion,
        GeneralBlankJobException,
        CouldNotSetPropertiesForBlankJob,


        /// <summary>
        /// Server-side codes for hotfolder templates, registration on the connect server and
        /// template views.
        /// </summary>
        ServerCouldNotFindHotfolderTemplate,
        ServerCouldNotRegisterOnConnectServer,
        ServerCouldNotUnregisterOnConnectServer,
        ServerCouldNotRetrieveData,
        ServerCouldNotCreateTemplateView,
        ServerCouldNotPerformRefreshOnTemplateView,

        /// <summary>
        /// Connection-level failures come last; appending new members after ServerGeneralException
        /// keeps every existing value unchanged.
        /// </summary>
        ServerDisconnectedError,
        ServerNetworkException,
        ServerGeneralException
    }
}
