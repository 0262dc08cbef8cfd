/*
 * Declares two enums of numbered setting identifiers, split by name into integral and string
 * settings. Each member carries a fixed number, and the numbers leave gaps between groups of
 * related settings.
 */
namespace ElriNex.Persistence
{
    /// <summary>
    /// Every member has an explicit value. The numbers 19, 30, 36 to 39 and 45 to 59 are unused,
    /// and None = 0 is what an uninitialized variable of this type holds.
    /// </summary>
    public enum SettingsIntegralIndex
    {
        None = 0,
        Units = 1,
        InchPrecision = 2,
        MMPrecision = 3,
        SwapWidthAndHeight = 4,
        UseZAxis = 5,
        UseAngle = 6,
        UseOutOfSquare = 7,
        UseNorthAmericanDateFormat = 8,
        OperatorLoginIdleTime = 9,
        TemplateStyle = 10,
        PrintPartLabelsOnMeasure = 11,
        GeneratePacklistOnOrderCompletion = 12,
        DoPrintPacklist = 13,
        DoPdfPacklist = 14,
        DoEmailPacklist = 15,
        WindowLastMaximized = 16,
        TimedDialogDelay = 17,
        PartMeasurementStyle = 18,
        CheckCompletedLineItemsForMatch = 20,
        AllowManualMeasurements = 21,
        AllowEditLineItemHeight = 22,
        AllowEditLineItemQuantity = 23,
        AllowEditLineItemWidth = 24,
        AllowIndividualOrderDeletion = 25,
        AllowOutOfToleranceParts = 26,
        PrintOutOfSpecLabels = 27,
        ShowOrderCompleteMessage = 28,
        ShowUserMessageOnMeasure = 29,
        ShowReportPrintPreview = 31,
        DoOperatorLogin = 32,
        DoOperatorIdleLogout = 33,
        DoOutOfSquareChecks = 34,
        DisplayOutOfSquareAbsoluteValue = 35,
        AllowAllOrderDeletion = 40,
        AllowProcessingOfIncompleteOrders = 41,
        DeleteLineItemsWhenComplete = 42,
        PreventProcessingOrdersOnCompletion = 43,
        UseLegacyOutputCsvFormat = 44,
        UserEmailSettingsSmtpPort = 60,
        UserEmailSettingsSmtpSsl = 61
    }

    /// <summary>
    /// Members without a value take the previous member's number plus one, so Password is 1,
    /// LabelPrinterName is 11 and ReportPrinterName is 12.
    /// </summary>
    public enum SettingsStringIndex
    {
        None = 0,

        Password,

        ProRfComPort = 10,
        LabelPrinterName,
        ReportPrinterName,

        CSVFilePath = 20,
        CSVBatchFilePath = 21,
        PackListTemplateFilePath = 22,
        PartLabelTemplateFilePath = 23,
        CompleteOrdersFilePath = 24,
        PdfPacklistPath = 25,

        /// <summary>
        /// UserEmailSettingsPassword through UserEmailSettingsBody take the numbers 31 to 34
        /// implicitly.
        /// </summary>
        UserEmailSettingsEmail = 30,
        UserEmailSettingsPassword,
        UserEmailSettingsSmtpServer,
        UserEmailSettingsSubject,
        UserEmailSettingsBody,

        /// <summary>
        /// CompanyAddress2 through CompanyZip take 41 to 49, so inserting a member inside this
        /// block shifts the number of every later member in it.
        /// </summary>
        CompanyAddress1 = 40,
        CompanyAddress2,
        CompanyCity,
        CompanyCountry,
        CompanyLogoFile,
        CompanyName,
        CompanyPhone,
        CompanyState,
        CompanyURL,
        CompanyZip
    }
}
