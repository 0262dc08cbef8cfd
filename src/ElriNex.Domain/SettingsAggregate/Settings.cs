/*
 * Mutable application settings in which every property starts with a usable default. The precision
 * and idle-time setters normalize what they are given instead of rejecting it. The folder path
 * properties start from the public static default names declared first, so those names stay
 * available as reference values. Setting OperatorLoginIdleTime also writes DoOperatorIdleLogout,
 * so the order in which those two are assigned decides the final value of the flag.
 */
using ElriNex.Domain.CommonValueObjects;
namespace ElriNex.Domain.SettingsAggregate;

public sealed class Settings
{
    /// <summary>
    /// Both CSV defaults name the same folder, so input and batch files share a location until one
    /// path is changed.
    /// </summary>
    public static readonly string DefaultCSVFilePath = "Demo Files";
    public static readonly string DefaultCSVBatchFilePath = "Demo Files";
    public static readonly string DefaultPackListTemplateFilePath = "Pack List Templates";
    public static readonly string DefaultPartLabelTemplateFilePath = "Part Label Templates";
    public static readonly string DefaultCompletedOrderFilePath = "Completed Orders";
    public static readonly string DefaultPdfPacklistPath = "Pack Lists";

    private int _InchPrecision = 3;
    /// <summary>
    /// Out-of-range values are clamped to 1..3 instead of rejected: assigning 5 stores 3, and
    /// assigning 0 or a negative stores 1.
    /// </summary>
    public int InchPrecision
    {
        get { return _InchPrecision; }
        set { _InchPrecision = Math.Clamp(value, 1, 3); }
    }
    
    private int _MMPrecision = 2;
    /// <summary>
    /// Clamped to 1..2: assigning 4 stores 2, and assigning 0 stores 1.
    /// </summary>
    public int MMPrecision
    {
        get { return _MMPrecision; }
        set { _MMPrecision = Math.Clamp(value, 1, 2); }
    }
    
    public bool SwapWidthAndHeight { get; set; }
    public bool UseZAxis {get; set;}
    public bool UseAngle {get; set;}
    public bool UseOutOfSquare {get; set;}
    
    public TemplateStyle TemplateStyle { get; set; }
    public PrintEventSettings PrintPartLabelsOnMeasure { get; set; }
    public PrintEventSettings GeneratePacklistOnOrderCompletion { get; set; }
    public bool DoPdfPacklist {get; set;}
    public bool DoEmailPacklist {get; set;}
    
    public bool WindowLastMaximized { get; set; }
    
    private int _OperatorLoginIdleTime = 30;
    /// <summary>
    /// A non-positive value is never stored. It restores 30 and turns idle logout off, while a
    /// positive value is kept and turns it on. For example, 0 leaves 30 with DoOperatorIdleLogout
    /// false, and 15 gives 15 with the flag true. A later assignment to DoOperatorIdleLogout
    /// overrides what this setter chose.
    /// </summary>
    public int OperatorLoginIdleTime
    {
        get { return _OperatorLoginIdleTime; }
        set 
        {
            if (value <= 0)
            {
                _OperatorLoginIdleTime = 30;
                DoOperatorIdleLogout = false;
            }
            else
            {
                _OperatorLoginIdleTime = value;
                DoOperatorIdleLogout = true;
            }
        }
    }

    public bool CheckCompletedLineItemsForMatch {get; set;}
    public bool AllowManualMeasurements {get; set;}
    public bool AllowEditLineItemHeight {get; set;}
    public bool AllowEditLineItemQuantity {get; set;}
    public bool AllowEditLineItemWidth {get; set;}
    public bool AllowIndividualOrderDeletion {get; set;}
    public bool AllowOutOfToleranceParts { get; set; }
    public bool PrintOutOfSpecLabels { get; set; }
    public bool DoOperatorLogin {get; set;}
    public bool AllowAllOrderDeletion {get; set;}
    public bool AllowProcessingOfIncompleteOrders {get; set;}
    public bool DeleteLineItemWhenComplete {get; set;}
    public bool PreventProcessingOrdersOnCompletion {get; set;}
    public bool UseLegacyOutputCsvFormat { get; set; }
    
    public string Password { get; set; } = "1234";
    public bool UseNorthAmericanDateFormat { get; set; } = true;
    
    public bool DoPrintPacklist { get; set; } = true;
    public PartMeasurementStyle PartMeasurementStyle { get; set; } = PartMeasurementStyle.SingleCornerMeasure;
    
    public EmailSettings UserEmailSettings { get; set; } = new EmailSettings("automation@example.com", "", "smtp.gmail.com", 587, true, "Your Order has been completed!", 
        "<h1>Your Oder has been completed!</h1>\r\n<p>\r\nYour order from [Example cabinet company] has been Completed.\r\nAttached is the pack list of your order.\r\n</p>"); 
    public TimedDialogDelay TimedDialogDelay {get; set;} = TimedDialogDelay.Normal;
    
    /// <summary>
    /// Device and printer names start empty rather than null, so callers can test them with string
    /// emptiness checks.
    /// </summary>
    public string ProRfComPort { get; set; } = String.Empty;
    public string LabelPrinterName {get; set;} = String.Empty;
    public string ReportPrinterName { get; set; } = String.Empty;
    
    /// <summary>
    /// Each path property starts from its matching static default declared at the top of the class.
    /// </summary>
    public string CSVFilePath { get; set; } = DefaultCSVFilePath;
    public string CSVBatchFilePath { get; set; } = DefaultCSVBatchFilePath;
    
    
    public string PackListTemplateFilePath { get; set; } = DefaultPackListTemplateFilePath;
    public string PartLabelTemplateFilePath { get; set; } = DefaultPartLabelTemplateFilePath;

    public string CompletedOrdersFilePath { get; set; } = DefaultCompletedOrderFilePath;
    public string PdfPacklistPath { get; set; } = DefaultPdfPacklistPath;

    public bool ShowOrderCompleteMessage { get; set; } = true;
    public bool ShowUserMessageOnMeasure {get; set;} = true;
    public bool ShowReportPrintPreview { get; set; } = true;
    /// <summary>
    /// Starts true, which agrees with the positive default idle time of 30. OperatorLoginIdleTime's
    /// setter also rewrites this flag.
    /// </summary>
    public bool DoOperatorIdleLogout {get; set;} = true;
    public bool DoOutOfSquareChecks { get; set; } = true;
    public bool DisplayOutOfSquareAbsoluteValue { get; set; } = true;
    
    public MeasuringUnits SystemUnits {get; set;} = MeasuringUnits.Inches;

    /// <summary>
    /// Company details start as empty strings rather than null.
    /// </summary>
    public string CompanyAddress1 { get; set; } = String.Empty;
    public string CompanyAddress2 { get; set; } = String.Empty;
    public string CompanyCity { get; set; } = String.Empty;
    public string CompanyCountry { get; set; } = String.Empty;
    public string CompanyLogoFile { get; set; } = String.Empty;
    public string CompanyName { get; set; } = String.Empty;
    public string CompanyPhone { get; set; } = String.Empty;
    public string CompanyState { get; set; } = String.Empty;
    public string CompanyURL { get; set; } = String.Empty;
    public string CompanyZip { get; set; } = String.Empty;
}
