/*
 * Stores the application Settings object as two key/value tables, one of integers and one of
 * strings, where each row's Id is the numeric value of a SettingsIntegralIndex or
 * SettingsStringIndex member. WriteSettingsList is the single map from Settings properties to row
 * ids, and both save paths pass it their own per-row writers. SerializeSettings inserts or
 * overwrites every row, while SerializeDefaultSettings only inserts rows that are absent.
 * DeserializeSettings reads each row back by the same ids and uses a fresh Settings instance's
 * value wherever a row is missing. Each save path ends with one SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.SettingsAggregate;

namespace ElriNex.Persistence;

/// <summary>
/// Entity Framework implementation of
/// the settings repository.
/// </summary>
public class SettingsRepository :ISettingsRepository
{
    /// <summary>
    /// The row id of the ProRF COM port setting.
    /// </summary>
    public const int SettingsProRfPortId = (int)SettingsStringIndex.ProRfComPort;

    /// <summary>
    /// Shared by every method; the writers' changes stay pending in this context until the
    /// SaveChanges call that ends each save path.
    /// </summary>
    private readonly GarnoViaDbContext _context;

    /// <summary>
    /// Creates the repository over the given context.
    /// </summary>
    /// <param name="context">Database context.</param>
    public SettingsRepository(GarnoViaDbContext context)
    {
        // The repository keeps the caller's context and does not create or dispose one itself.
        _context = context;
    }

    /// <summary>
    /// Saves the settings into the database.
    /// </summary>
    /// <param name="settings">Settings to save.</param>
    public void SerializeSettings(Settings settings)
    {
        // Runs 40 integer writes and 25 string writes, each with its own lookup query; nothing
        // reaches the database until the save below.
        WriteSettingsList(settings, WriteSettingsIntegral, WriteSettingsString);

        // Sends every pending insert and update made by the writers in one call.
        _context.SaveChanges();

        // Separates the method body from the local writer functions declared after it.
        return;

        // Upsert for an integer row: it changes the tracked entity when the id exists and
        // otherwise adds a new one. For example, saving InchPrecision 3 over a stored 2 sets that
        // row's Value to 3; with no row, a new row holding 3 is added.
        void WriteSettingsIntegral(SettingsIntegralIndex index, int value)
        {
            // SingleOrDefault returns null when no row matches and throws if more than one row has
            // the id.
            var setting = _context.SettingsIntegral.SingleOrDefault(o => o.Id == (int)index);

            if (setting is not null)
            {
                setting.Value = value;
            }
            else
            {
                _context.SettingsIntegral.Add(new SettingsIntegral
                {
                    Id = (int)index,
                    Value = value
                });
            }
        }

        // This is the same upsert for string rows; only the null test is written the other way
        // round from the integer writer.
        void WriteSettingsString(SettingsStringIndex index, string value)
        {
            var setting = _context.SettingsString.SingleOrDefault(o => o.Id == (int)index);

            // A missing row is added with the enum's number as its explicit Id, so later reads
            // find it by that same key.
            if (setting is null)
            {
                _context.SettingsString.Add(new SettingsString
                {
                    Id = (int)index,
                    Value = value
                });
            }
            else
            {
                setting.Value = value;
            }
        }
    }

    /// <summary>
    /// Saves the default settings to database rows.
    /// </summary>
    /// <param name="defaultRootStoragePath">
    /// The default root storage path to be used
    /// for the non-temporal file outputs.
    /// </param>
    public void SerializeDefaultSettings(string defaultRootStoragePath)
    {
        // Starts from Settings' own property defaults and overrides only the six file paths, each
        // joined under the given root. Path.Join puts one separator between the parts and keeps
        // the root even when the second part starts with a separator. For example, a root of
        // C:\Data and a relative path of out\a.csv give C:\Data\out\a.csv.
        var settings = new Settings
        {
            #region default path setup
            CSVFilePath = Path.Join(defaultRootStoragePath, Settings.DefaultCSVFilePath),
            CSVBatchFilePath = Path.Join(defaultRootStoragePath, Settings.DefaultCSVBatchFilePath),
            PackListTemplateFilePath = Path.Join(defaultRootStoragePath, Settings.DefaultPackListTemplateFilePath),
            PartLabelTemplateFilePath = Path.Join(defaultRootStoragePath, Settings.DefaultPartLabelTemplateFilePath),
            CompletedOrdersFilePath = Path.Join(defaultRootStoragePath, Settings.DefaultCompletedOrderFilePath),
            PdfPacklistPath = Path.Join(defaultRootStoragePath, Settings.DefaultPdfPacklistPath),
            #endregion
        };

        // Uses the same list as SerializeSettings, but the writers below never overwrite, so an
        // existing row keeps its value and only missing ids receive the default.
        WriteSettingsList(settings, WriteSettingsIntegral, WriteSettingsString);

        // Saves only the rows added for missing ids; when every row is already present, there is
        // nothing to write.
        _context.SaveChanges();

        return;

        // Insert-only writer: it does nothing when the row exists. FirstOrDefault is used, so
        // unlike the upsert path it does not throw when several rows share an id.
        void WriteSettingsIntegral(SettingsIntegralIndex index, int value)
        {
            // The query goes to the database, so a row added earlier in this same call but not yet
            // saved is not returned by it.
            var setting = _context.SettingsIntegral.FirstOrDefault(o => o.Id == (int)index);

            if (setting is null)
            {
                // The new row takes the enum's numeric value as its Id, the same key
                // DeserializeSettings looks up.
                _context.SettingsIntegral.Add(new SettingsIntegral
                {
                    Id = (int)index,
                    Value = value
                });
            }
        }

        // String counterpart of the insert-only writer above, with the same skip-if-present rule.
        void WriteSettingsString(SettingsStringIndex index, string value)
        {
            var setting = _context.SettingsString.FirstOrDefault(o => o.Id == (int)index);

            if (setting is null)
            {
                _context.SettingsString.Add(new SettingsString
                {
                    Id = (int)index,
                    Value = value
                });
            }
        }
    }

    /// <summary>
    /// Reads the settings from the database.
    /// </summary>
    /// <returns>Deserialized settings.</returns>
    public Settings DeserializeSettings()
    {
        // Returns null when no integer row exists for the index, which lets the helpers below fall
        // back to a default.
        int? getValueIntegral(SettingsIntegralIndex index) =>
            _context.SettingsIntegral.SingleOrDefault(o => o.Id == (int)index)?.Value;

        // A stored row always wins, even when it holds 0; the default applies only when the row is
        // missing.
        int getInt(SettingsIntegralIndex index, int def) => getValueIntegral(index) ?? def;

        // Booleans are stored as integers, and any nonzero value reads as true. For example, a
        // stored 2 gives true, while a missing row with a true default becomes getInt(index, 1),
        // which returns 1, so true.
        bool getBool(SettingsIntegralIndex index, bool def) => getInt(index, def ? 1 : 0) != 0;

        // This fresh instance is used only as the source of defaults for rows that do not exist.
        var settings = new Settings();

        // Every property is fetched with its own single-row query, so one load issues a lookup per
        // key read. Enum properties are plain casts of the stored integer, and the cast does not
        // check that the number matches a declared member. For strings, ?? falls back only when
        // the row is missing; a stored empty string is returned as it is. The e-mail values from
        // seven rows are passed to one EmailSettings constructor.
        return new Settings
        {
            SystemUnits = (Domain.CommonValueObjects.MeasuringUnits)getInt(SettingsIntegralIndex.Units, (int)settings.SystemUnits),
            InchPrecision = getInt(SettingsIntegralIndex.InchPrecision, settings.InchPrecision),
            MMPrecision = getInt(SettingsIntegralIndex.MMPrecision, settings.MMPrecision),

            SwapWidthAndHeight = getBool(SettingsIntegralIndex.SwapWidthAndHeight, settings.SwapWidthAndHeight),
            UseZAxis = getBool(SettingsIntegralIndex.UseZAxis, settings.UseZAxis),
            UseAngle = getBool(SettingsIntegralIndex.UseAngle, settings.UseAngle),
            UseOutOfSquare = getBool(SettingsIntegralIndex.UseOutOfSquare, settings.UseOutOfSquare),
            UseNorthAmericanDateFormat = getBool(SettingsIntegralIndex.UseNorthAmericanDateFormat, settings.UseNorthAmericanDateFormat),

            OperatorLoginIdleTime = getInt(SettingsIntegralIndex.OperatorLoginIdleTime, settings.OperatorLoginIdleTime),
            TemplateStyle = (TemplateStyle)getInt(SettingsIntegralIndex.TemplateStyle, (int)settings.TemplateStyle),
            PrintPartLabelsOnMeasure = (PrintEventSettings)getInt(SettingsIntegralIndex.PrintPartLabelsOnMeasure, (int)settings.PrintPartLabelsOnMeasure),
            GeneratePacklistOnOrderCompletion = (PrintEventSettings)getInt(SettingsIntegralIndex.GeneratePacklistOnOrderCompletion, (int)settings.GeneratePacklistOnOrderCompletion),

            DoPrintPacklist = getBool(SettingsIntegralIndex.DoPrintPacklist, settings.DoPrintPacklist),
            DoPdfPacklist = getBool(SettingsIntegralIndex.DoPdfPacklist, settings.DoPdfPacklist),
            DoEmailPacklist = getBool(SettingsIntegralIndex.DoEmailPacklist, settings.DoEmailPacklist),

            WindowLastMaximized = getBool(SettingsIntegralIndex.WindowLastMaximized, settings.WindowLastMaximized),

            TimedDialogDelay = (TimedDialogDelay)getInt(SettingsIntegralIndex.TimedDialogDelay, (int)settings.TimedDialogDelay),

            PartMeasurementStyle = (PartMeasurementStyle)getInt(SettingsIntegralIndex.PartMeasurementStyle, (int)settings.PartMeasurementStyle),

            CheckCompletedLineItemsForMatch = getBool(SettingsIntegralIndex.CheckCompletedLineItemsForMatch, settings.CheckCompletedLineItemsForMatch),
            AllowManualMeasurements = getBool(SettingsIntegralIndex.AllowManualMeasurements, settings.AllowManualMeasurements),
            AllowEditLineItemHeight = getBool(SettingsIntegralIndex.AllowEditLineItemHeight, settings.AllowEditLineItemHeight),
            AllowEditLineItemQuantity = getBool(SettingsIntegralIndex.AllowEditLineItemQuantity, settings.AllowEditLineItemQuantity),
            AllowEditLineItemWidth = getBool(SettingsIntegralIndex.AllowEditLineItemWidth, settings.AllowEditLineItemWidth),
            AllowIndividualOrderDeletion = getBool(SettingsIntegralIndex.AllowIndividualOrderDeletion, settings.AllowIndividualOrderDeletion),
            AllowOutOfToleranceParts = getBool(SettingsIntegralIndex.AllowOutOfToleranceParts, settings.AllowOutOfToleranceParts),
            PrintOutOfSpecLabels = getBool(SettingsIntegralIndex.PrintOutOfSpecLabels, settings.PrintOutOfSpecLabels),
            ShowOrderCompleteMessage = getBool(SettingsIntegralIndex.ShowOrderCompleteMessage, settings.ShowOrderCompleteMessage),
            ShowUserMessageOnMeasure = getBool(SettingsIntegralIndex.ShowUserMessageOnMeasure, settings.ShowUserMessageOnMeasure),
            ShowReportPrintPreview = getBool(SettingsIntegralIndex.ShowReportPrintPreview, settings.ShowReportPrintPreview),
            DoOperatorLogin = getBool(SettingsIntegralIndex.DoOperatorLogin, settings.DoOperatorLogin),
            DoOperatorIdleLogout = getBool(SettingsIntegralIndex.DoOperatorIdleLogout, settings.DoOperatorIdleLogout),

            DoOutOfSquareChecks = getBool(SettingsIntegralIndex.DoOutOfSquareChecks, settings.DoOutOfSquareChecks),
            DisplayOutOfSquareAbsoluteValue = getBool(SettingsIntegralIndex.DisplayOutOfSquareAbsoluteValue, settings.DisplayOutOfSquareAbsoluteValue),
            AllowAllOrderDeletion = getBool(SettingsIntegralIndex.AllowAllOrderDeletion, settings.AllowAllOrderDeletion),
            AllowProcessingOfIncompleteOrders = getBool(SettingsIntegralIndex.AllowProcessingOfIncompleteOrders, settings.AllowProcessingOfIncompleteOrders),
            DeleteLineItemWhenComplete = getBool(SettingsIntegralIndex.DeleteLineItemsWhenComplete, settings.DeleteLineItemWhenComplete),
            PreventProcessingOrdersOnCompletion = getBool(SettingsIntegralIndex.PreventProcessingOrdersOnCompletion, settings.PreventProcessingOrdersOnCompletion),

            UseLegacyOutputCsvFormat = getBool(SettingsIntegralIndex.UseLegacyOutputCsvFormat, settings.UseLegacyOutputCsvFormat),

            Password = readString(SettingsStringIndex.Password) ?? settings.Password,
            ProRfComPort = readString(SettingsStringIndex.ProRfComPort) ?? settings.ProRfComPort,
            LabelPrinterName = readString(SettingsStringIndex.LabelPrinterName) ?? settings.LabelPrinterName,
            ReportPrinterName = readString(SettingsStringIndex.ReportPrinterName) ?? settings.ReportPrinterName,

            CSVFilePath = readString(SettingsStringIndex.CSVFilePath) ?? settings.CSVFilePath,
            CSVBatchFilePath = readString(SettingsStringIndex.CSVBatchFilePath) ?? settings.CSVBatchFilePath,
            PackListTemplateFilePath = readString(SettingsStringIndex.PackListTemplateFilePath) ?? settings.PackListTemplateFilePath,
            PartLabelTemplateFilePath = readString(SettingsStringIndex.PartLabelTemplateFilePath) ?? settings.PartLabelTemplateFilePath,
            CompletedOrdersFilePath = readString(SettingsStringIndex.CompleteOrdersFilePath) ?? settings.CompletedOrdersFilePath,
            PdfPacklistPath = readString(SettingsStringIndex.PdfPacklistPath) ?? settings.PdfPacklistPath,

            UserEmailSettings =
                new EmailSettings
                (
                    readString(SettingsStringIndex.UserEmailSettingsEmail) ?? settings.UserEmailSettings.Email,
                    readString(SettingsStringIndex.UserEmailSettingsPassword) ?? settings.UserEmailSettings.Password,
                    readString(SettingsStringIndex.UserEmailSettingsSmtpServer) ?? settings.UserEmailSettings.SmtpServer,
                    getInt(SettingsIntegralIndex.UserEmailSettingsSmtpPort, settings.UserEmailSettings.SmtpPort),
                    getBool(SettingsIntegralIndex.UserEmailSettingsSmtpSsl, settings.UserEmailSettings.SmtpSsl),
                    readString(SettingsStringIndex.UserEmailSettingsSubject) ?? settings.UserEmailSettings.Subject,
                    readString(SettingsStringIndex.UserEmailSettingsBody) ?? settings.UserEmailSettings.Body
                ),

            CompanyAddress1 = readString(SettingsStringIndex.CompanyAddress1) ?? settings.CompanyAddress1,
            CompanyAddress2 = readString(SettingsStringIndex.CompanyAddress2) ?? settings.CompanyAddress2,
            CompanyCity = readString(SettingsStringIndex.CompanyCity) ?? settings.CompanyCity,
            CompanyCountry = readString(SettingsStringIndex.CompanyCountry) ?? settings.CompanyCountry,
            CompanyLogoFile = readString(SettingsStringIndex.CompanyLogoFile) ?? settings.CompanyLogoFile,
            CompanyName = readString(SettingsStringIndex.CompanyName) ?? settings.CompanyName,
            CompanyPhone = readString(SettingsStringIndex.CompanyPhone) ?? settings.CompanyPhone,
            CompanyState = readString(SettingsStringIndex.CompanyState) ?? settings.CompanyState,
            CompanyURL = readString(SettingsStringIndex.CompanyURL) ?? settings.CompanyURL,
            CompanyZip = readString(SettingsStringIndex.CompanyZip) ?? settings.CompanyZip,
        };
    }

    /// <summary>
    /// This is the single map from Settings properties to row ids, shared by both save paths so
    /// they write the same keys. Booleans become 1 or 0 and enums their underlying integer,
    /// matching how DeserializeSettings reads them back. No index name appears twice in the list.
    /// </summary>
    static void WriteSettingsList(
        Settings settings,
        Action<SettingsIntegralIndex, int> writeIntegral,
        Action<SettingsStringIndex, string> writeString
    )
    {
        // SystemUnits is stored under the Units index as its enum number; on reading it is cast
        // back to MeasuringUnits.
        writeIntegral(SettingsIntegralIndex.Units, (int)settings.SystemUnits);
        writeIntegral(SettingsIntegralIndex.InchPrecision, settings.InchPrecision);
        writeIntegral(SettingsIntegralIndex.MMPrecision, settings.MMPrecision);

        // Booleans are written as exactly 1 or 0, though the reader treats any nonzero number as
        // true.
        writeIntegral(SettingsIntegralIndex.SwapWidthAndHeight, settings.SwapWidthAndHeight ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.UseZAxis, settings.UseZAxis ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.UseAngle, settings.UseAngle ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.UseOutOfSquare, settings.UseOutOfSquare ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.UseNorthAmericanDateFormat, settings.UseNorthAmericanDateFormat ? 1 : 0);

        // OperatorLoginIdleTime is stored as the raw integer; the enum-typed values beside it are
        // written as their underlying numbers.
        writeIntegral(SettingsIntegralIndex.OperatorLoginIdleTime, settings.OperatorLoginIdleTime);
        writeIntegral(SettingsIntegralIndex.TemplateStyle, (int)settings.TemplateStyle);
        writeIntegral(SettingsIntegralIndex.PrintPartLabelsOnMeasure, (int)settings.PrintPartLabelsOnMeasure);
        writeIntegral(SettingsIntegralIndex.GeneratePacklistOnOrderCompletion, (int)settings.GeneratePacklistOnOrderCompletion);

        writeIntegral(SettingsIntegralIndex.DoPrintPacklist, settings.DoPrintPacklist ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.DoPdfPacklist, settings.DoPdfPacklist ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.DoEmailPacklist, settings.DoEmailPacklist ? 1 : 0);

        writeIntegral(SettingsIntegralIndex.WindowLastMaximized, settings.WindowLastMaximized ? 1 : 0);
        // TimedDialogDelay is an enum, so the row holds its number and not a time span.
        writeIntegral(SettingsIntegralIndex.TimedDialogDelay, (int)settings.TimedDialogDelay);

        writeIntegral(SettingsIntegralIndex.PartMeasurementStyle, (int)settings.PartMeasurementStyle);

        writeIntegral(SettingsIntegralIndex.CheckCompletedLineItemsForMatch, settings.CheckCompletedLineItemsForMatch ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowManualMeasurements, settings.AllowManualMeasurements ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowEditLineItemHeight, settings.AllowEditLineItemHeight ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowEditLineItemQuantity, settings.AllowEditLineItemQuantity ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowEditLineItemWidth, settings.AllowEditLineItemWidth ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowIndividualOrderDeletion, settings.AllowIndividualOrderDeletion ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowOutOfToleranceParts, settings.AllowOutOfToleranceParts ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.PrintOutOfSpecLabels, settings.PrintOutOfSpecLabels ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.ShowOrderCompleteMessage, settings.ShowOrderCompleteMessage ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.ShowUserMessageOnMeasure, settings.ShowUserMessageOnMeasure ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.ShowReportPrintPreview, settings.ShowReportPrintPreview ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.DoOperatorLogin, settings.DoOperatorLogin ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.DoOperatorIdleLogout, settings.DoOperatorIdleLogout ? 1 : 0);

        writeIntegral(SettingsIntegralIndex.DoOutOfSquareChecks, settings.DoOutOfSquareChecks ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.DisplayOutOfSquareAbsoluteValue, settings.DisplayOutOfSquareAbsoluteValue ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowAllOrderDeletion, settings.AllowAllOrderDeletion ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.AllowProcessingOfIncompleteOrders, settings.AllowProcessingOfIncompleteOrders ? 1 : 0);
        // The DeleteLineItemsWhenComplete index holds the DeleteLineItemWhenComplete property, and
        // the reader uses the same pairing.
        writeIntegral(SettingsIntegralIndex.DeleteLineItemsWhenComplete, settings.DeleteLineItemWhenComplete ? 1 : 0);
        writeIntegral(SettingsIntegralIndex.PreventProcessingOrdersOnCompletion, settings.PreventProcessingOrdersOnCompletion ? 1 : 0);

        writeIntegral(SettingsIntegralIndex.UseLegacyOutputCsvFormat, settings.UseLegacyOutputCsvFormat ? 1 : 0);

        // Only the port and the SSL flag of the e-mail settings are integers; the other e-mail
        // fields go to the string table below.
        writeIntegral(SettingsIntegralIndex.UserEmailSettingsSmtpPort, settings.UserEmailSettings.SmtpPort);
        writeIntegral(SettingsIntegralIndex.UserEmailSettingsSmtpSsl, settings.UserEmailSettings.SmtpSsl ? 1 : 0);

        // String rows follow the integer ones; each call touches only its own row, so the order of
        // writes within the list has no effect on the result.
        writeString(SettingsStringIndex.Password, settings.Password);
        writeString(SettingsStringIndex.ProRfComPort, settings.ProRfComPort);
        writeString(SettingsStringIndex.LabelPrinterName, settings.LabelPrinterName);
        writeString(SettingsStringIndex.ReportPrinterName, settings.ReportPrinterName);
        writeString(SettingsStringIndex.CSVFilePath, settings.CSVFilePath);
        writeString(SettingsStringIndex.CSVBatchFilePath, settings.CSVBatchFilePath);
        writeString(SettingsStringIndex.PackListTemplateFilePath, settings.PackListTemplateFilePath);
        writeString(SettingsStringIndex.PartLabelTemplateFilePath, settings.PartLabelTemplateFilePath);
        // The CompletedOrdersFilePath property maps to the CompleteOrdersFilePath index, and
        // DeserializeSettings reads it back with the same pairing.
        writeString(SettingsStringIndex.CompleteOrdersFilePath, settings.CompletedOrdersFilePath);
        writeString(SettingsStringIndex.PdfPacklistPath, settings.PdfPacklistPath);

        // The e-mail strings are spread over five rows and are rebuilt into one EmailSettings
        // object on load, together with the two integer rows.
        writeString(SettingsStringIndex.UserEmailSettingsEmail, settings.UserEmailSettings.Email);
        writeString(SettingsStringIndex.UserEmailSettingsPassword, settings.UserEmailSettings.Password);
        writeString(SettingsStringIndex.UserEmailSettingsSmtpServer, settings.UserEmailSettings.SmtpServer);
        writeString(SettingsStringIndex.UserEmailSettingsSubject, settings.UserEmailSettings.Subject);
        writeString(SettingsStringIndex.UserEmailSettingsBody, settings.UserEmailSettings.Body);

        // Company details take ten rows and are read back by the same ids in DeserializeSettings.
        writeString(SettingsStringIndex.CompanyAddress1, settings.CompanyAddress1);
        writeString(SettingsStringIndex.CompanyAddress2, settings.CompanyAddress2);
        writeString(SettingsStringIndex.CompanyCity, settings.CompanyCity);
        writeString(SettingsStringIndex.CompanyCountry, settings.CompanyCountry);
        writeString(SettingsStringIndex.CompanyLogoFile, settings.CompanyLogoFile);
        writeString(SettingsStringIndex.CompanyName, settings.CompanyName);
        writeString(SettingsStringIndex.CompanyPhone, settings.CompanyPhone);
        writeString(SettingsStringIndex.CompanyState, settings.CompanyState);
        writeString(SettingsStringIndex.CompanyURL, settings.CompanyURL);
        writeString(SettingsStringIndex.CompanyZip, settings.CompanyZip);
    }

    #region Entity Framework Setup
    /// <summary>
    /// Registers both settings row types with EF Core conventions only; by convention the Id
    /// property becomes each table's key, and nothing else is configured.
    /// </summary>
    internal static void Build(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<SettingsIntegral>();
        modelBuilder.Entity<SettingsString>();
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Returns null only when no row exists for the index; SingleOrDefault throws if the id matches
    /// more than one row.
    /// </summary>
    string? readString(SettingsStringIndex index) =>
        _context.SettingsString.SingleOrDefault(o => o.Id == (int)index)?.Value;
    #endregion
}
