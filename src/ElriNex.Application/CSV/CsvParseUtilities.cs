/*
 * Turns CSV text read from a StreamReader into Order objects laid out by a template: either many
 * orders grouped by an order-name column, or one order whose header fields sit at fixed cells
 * above the line items. The multi-order reader skips the first LineItemsFirstLine lines. The
 * single-order reader instead takes its header cells from those lines. Both split each line with
 * ParseColumnsFromLine and make one line item per row through GetLineItemOrNull, which reads cells
 * through GetColumnStringOrNull and dimensions through ReadDoubleFractionalNumber. Problems go
 * into one list handed back through the out parameter rather than stopping the read, and any entry
 * in that list makes the reader return null. A column index of -1 marks a field the template does
 * not use.
 */
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ElriNex.Application.CSV;

internal static partial class CsvParseUtilities
{
	/// <summary>
	/// Returns the orders built from every row after the skipped block, grouped by the exact text
	/// of the order-name column, or null when any message was recorded.
	/// </summary>
	public static IReadOnlyCollection<Order>? ReadMultiOrderFromCsv(TemplateMultiOrder template, StreamReader streamReader, out IReadOnlyCollection<string> errors)
	{
		// Move down through the lines until we hit the header
		int fileLineNumber = 0;
		List<string> errorsFromRead = [];
		// The out parameter and errorsFromRead are one list, set before any read, so every later
		// message reaches the caller on every return path.
		errors = errorsFromRead;

		// Maps each order name to its builder and to the number the next line item of that order
		// gets when the row has no id column. Keys compare with the default ordinal comparer, so
		// "A1" and "a1" make two orders.
		Dictionary<string, (OrderBuilder builder, int nextLineItemNumber)> ordersFromList = [];
		// These lines are read and thrown away. With LineItemsFirstLine = 2, the first row
		// examined is the file's third line.
		for (var i = 0; i < template.LineItemsFirstLine; i++)
		{
			// A file shorter than the skipped block fails at once with this single message.
			if (streamReader.ReadLine() is null)
			{
				errorsFromRead.Add("Order data is incomplete: Not enough lines to contain header");
				return null;
			}
			// fileLineNumber counts the lines read so far, so it is the 1-based line number used
			// in messages.
			fileLineNumber++;
		}

		while (streamReader.ReadLine() is string line)
		{
			// Counted before the blank check, so skipped blank lines still move the reported line
			// number.
			fileLineNumber++;
			var columns = ParseColumnsFromLine(line);

			// A row of whitespace-only cells is skipped. An empty line splits into an empty array,
			// for which All is true, so it is skipped as well.
			if (columns.All(static column => column.Trim().Length == 0))
			{
				continue;
			}

			var orderNameString = GetColumnStringOrNull(columns, template.ColumnOrderName, errorsFromRead, "Order Name", fileLineNumber);
			if (orderNameString is null)
			{
				// Null comes both from an unset column (-1) and from a row too short to reach it.
				// In the short-row case the helper has already added its own message before this
				// one.
				errorsFromRead.Add($"Order data is incomplete at line {fileLineNumber}: Order Name located at column {template.ColumnOrderName + 1} not present");
				continue;
			}

			// Cache the order builder for this order name to make additional line items with the same order name
			// get added to the same order. Many CSV files are not neatly grouped by order name, so
			// consecutive rows need not have the same order name. Some "relational" features
			// do end up coming into play here, so more efficient "row buffering" won't work
			OrderBuilder? orderBuilder;
			int nextLineItemNumber;
			// A later row with a known name reuses its builder, however far apart the rows are in
			// the file.
			if (ordersFromList.TryGetValue(orderNameString, out var existingOrderBuilder))
			{
				(orderBuilder, nextLineItemNumber) = existingOrderBuilder;
			}
			else
			{
				orderBuilder = new OrderBuilder(orderNameString, new Tolerances(template.Tolerances), template.MeasuringUnits, template.Columns);
				// The first line item of a new order is numbered 1 when the row has no id column.
				nextLineItemNumber = 1;

				// Since this is our first time seeing this order name, grab all order data
				if (!GetOrderDataFromLine(orderBuilder, columns, template, errorsFromRead, fileLineNumber))
				{
					// The name is not stored and this row's line item is dropped, so a later row
					// with the same name builds a new order and retries the order data. The
					// recorded message still makes the whole read return null.
					continue;
				}
				// Stored with the count still at 1. It moves only when a line item is actually
				// added below.
				ordersFromList.Add(orderNameString, (orderBuilder, nextLineItemNumber));
			}

			// The filter is tested only after the order was created above. A name whose rows are
			// all filtered out still gets a builder, and the HasLineItems check at the end removes
			// it.
			var lineItem = GetLineItemOrNull(columns, template.Columns, template.FilterColumn, template.FilterPattern, nextLineItemNumber, errorsFromRead, fileLineNumber);
			if (lineItem is not null)
			{
				// The stored tuple is a value, so the higher count must be written back. Rows
				// rejected by the filter or for bad data do not use up a number.
				ordersFromList[orderNameString] = (orderBuilder, nextLineItemNumber + 1);
				orderBuilder.AddLineItem(lineItem);
			}
		}

		// Any message discards every order, even when it came from a row whose line item was kept.
		if (errorsFromRead.Count > 0)
		{
			return null;
		}
		// Orders with no line items are left out. Build runs for each remaining builder only here,
		// after every row has been seen.
		return ordersFromList.Values.Where(static b => b.builder.HasLineItems()).Select(static b => b.builder.Build()).ToList();
	}

	/// <summary>
	/// Reads one order named after basename unless a header cell supplies a name. The first
	/// LineItemsFirstLine lines hold header cells found by template row and column, and every later
	/// non-blank line is a line item.
	/// </summary>
	public static Order? ReadSingleOrderFromCsv(string basename, TemplateSingleOrder template, StreamReader streamReader, out IReadOnlyCollection<string> errors)
	{
		// Move down through the lines until we hit the header
		int fileLineNumber = 0;
		List<string> errorsFromRead = [];
		errors = errorsFromRead;

		// The builder exists before the header is read so header cells can overwrite its fields,
		// such as the name it got from basename.
		OrderBuilder orderBuilder = new(basename, new Tolerances(template.Tolerances), template.MeasuringUnits, template.Columns);
		// i is the zero-based row within the header block and is matched against each cell's Row.
		for (int i = 0; i < template.LineItemsFirstLine; i++)
		{
			var line = streamReader.ReadLine();
			if (line is null)
			{
				errorsFromRead.Add("Order data is incomplete: Not enough lines to contain header");
				return null;
			}
			fileLineNumber++;
			var columns = ParseColumnsFromLine(line);

			// A blank line still uses up its index i, and any header cell whose Row points at it
			// is left unread with no message.
			if (columns.All(static column => column.Trim().Length == 0))
			{
				continue;
			}

			// Every cell is checked on every header row, so several cells may share a row. A cell
			// whose Row lies beyond the header block is never read.
			if (template.CellOrderName.Row == i)
			{
				// An unset column keeps the basename. A column past this row's cells records a
				// message, which later makes the read return null.
				var name = GetColumnStringOrNull(columns, template.CellOrderName.Column, errorsFromRead, "Header item \"Name\"", fileLineNumber);
				if (name is not null)
				{
					orderBuilder.Name(name);
				}
			}
			if (template.CellPackListTemplate.Row == i)
			{
				var packListTemplate = GetColumnStringOrNull(columns, template.CellPackListTemplate.Column, errorsFromRead, "Header item \"Packlist Template\"", fileLineNumber);
				if (packListTemplate is not null)
				{
					orderBuilder.PackListTemplate(packListTemplate);
				}
			}
			if (template.CellPartLabelTemplate.Row == i)
			{
				var partLabelTemplate = GetColumnStringOrNull(columns, template.CellPartLabelTemplate.Column, errorsFromRead, "Header item \"Part Label Template\"", fileLineNumber);
				if (partLabelTemplate is not null)
				{
					orderBuilder.PartLabelTemplate(partLabelTemplate);
				}
			}
			if (template.CellTestThickness.Row == i)
			{
				var stringTestThickness = GetColumnStringOrNull(columns, template.CellTestThickness.Column, errorsFromRead, "Header item \"Test Thickness\"", fileLineNumber);
				// bool.TryParse accepts only true or false, ignoring case. Other text leaves the
				// builder as it was and adds no message, while the multi-order reader also takes
				// yes and no and reports anything else.
				if (stringTestThickness is not null && bool.TryParse(stringTestThickness, out bool testThickness))
				{
					orderBuilder.TestThicknessDim(testThickness);
				}
			}
			if (template.CellBillingCustomerName.Row == i)
			{
				var customerName = GetColumnStringOrNull(columns, template.CellBillingCustomerName.Column, errorsFromRead, "Header item \"Billing Customer Name\"", fileLineNumber);
				if (customerName is not null)
				{
					orderBuilder.BillingName(customerName);
				}
			}
			if (template.CellBillingAddress1.Row == i)
			{
				var address1 = GetColumnStringOrNull(columns, template.CellBillingAddress1.Column, errorsFromRead, "Header item \"Billing Customer Address 1\"", fileLineNumber);
				if (address1 is not null)
				{
					orderBuilder.BillingAddress1(address1);
				}
			}
			if (template.CellBillingAddress2.Row == i)
			{
				var address2 = GetColumnStringOrNull(columns, template.CellBillingAddress2.Column, errorsFromRead, "Header item \"Billing Customer Address 2\"", fileLineNumber);
				if (address2 is not null)
				{
					orderBuilder.BillingAddress2(address2);
				}
			}
			if (template.CellBillingCity.Row == i)
			{
				var city = GetColumnStringOrNull(columns, template.CellBillingCity.Column, errorsFromRead, "Header item \"Billing Customer City\"", fileLineNumber);
				if (city is not null)
				{
					orderBuilder.BillingCity(city);
				}
			}
			if (template.CellBillingState.Row == i)
			{
				var state = GetColumnStringOrNull(columns, template.CellBillingState.Column, errorsFromRead, "Header item \"Billing Customer State\"", fileLineNumber);
				if (state is not null)
				{
					orderBuilder.BillingState(state);
				}
			}
			if (template.CellBillingZip.Row == i)
			{
				var zip = GetColumnStringOrNull(columns, template.CellBillingZip.Column, errorsFromRead, "Header item \"Billing Customer Zip\"", fileLineNumber);
				if (zip is not null)
				{
					orderBuilder.BillingZip(zip);
				}
			}
			if (template.CellBillingCountry.Row == i)
			{
				var country = GetColumnStringOrNull(columns, template.CellBillingCountry.Column, errorsFromRead, "Header item \"Billing Customer Country\"", fileLineNumber);
				if (country is not null)
				{
					orderBuilder.BillingCountry(country);
				}
			}
			if (template.CellBillingPhone.Row == i)
			{
				var phone = GetColumnStringOrNull(columns, template.CellBillingPhone.Column, errorsFromRead, "Header item \"Billing Customer Phone\"", fileLineNumber);
				if (phone is not null)
				{
					orderBuilder.BillingPhone(phone);
				}
			}
			if (template.CellBillingEmail.Row == i)
			{
				var email = GetColumnStringOrNull(columns, template.CellBillingEmail.Column, errorsFromRead, "Header item \"Billing Customer Email\"", fileLineNumber);
				if (email is not null)
				{
					orderBuilder.BillingEmail(email);
				}
			}


			// Shipping cells follow the billing pattern: a null from the helper leaves the
			// builder's field untouched.
			if (template.CellShippingCustomerName.Row == i)
			{
				var customerName = GetColumnStringOrNull(columns, template.CellShippingCustomerName.Column, errorsFromRead, "Header item \"Shipping Customer Name\"", fileLineNumber);
				if (customerName is not null)
				{
					orderBuilder.ShippingName(customerName);
				}
			}
			if (template.CellShippingAddress1.Row == i)
			{
				var address1 = GetColumnStringOrNull(columns, template.CellShippingAddress1.Column, errorsFromRead, "Header item \"Shipping Customer Address 1\"", fileLineNumber);
				if (address1 is not null)
				{
					orderBuilder.ShippingAddress1(address1);
				}
			}
			if (template.CellShippingAddress2.Row == i)
			{
				var address2 = GetColumnStringOrNull(columns, template.CellShippingAddress2.Column, errorsFromRead, "Header item \"Shipping Customer Address 2\"", fileLineNumber);
				if (address2 is not null)
				{
					orderBuilder.ShippingAddress2(address2);
				}
			}
			if (template.CellShippingCity.Row == i)
			{
				var shippingCity = GetColumnStringOrNull(columns, template.CellShippingCity.Column, errorsFromRead, "Header item \"Shipping Customer City\"", fileLineNumber);
				if (shippingCity is not null)
				{
					orderBuilder.ShippingCity(shippingCity);
				}
			}
			if (template.CellShippingState.Row == i)
			{
				var state = GetColumnStringOrNull(columns, template.CellShippingState.Column, errorsFromRead, "Header item \"Shipping Customer State\"", fileLineNumber);
				if (state is not null)
				{
					orderBuilder.ShippingState(state);
				}
			}
			if (template.CellShippingZip.Row == i)
			{
				var zip = GetColumnStringOrNull(columns, template.CellShippingZip.Column, errorsFromRead, "Header item \"Shipping Customer Zip\"", fileLineNumber);
				if (zip is not null)
				{
					orderBuilder.ShippingZip(zip);
				}
			}
			if (template.CellShippingCountry.Row == i)
			{
				var country = GetColumnStringOrNull(columns, template.CellShippingCountry.Column, errorsFromRead, "Header item \"Shipping Customer Country\"", fileLineNumber);
				if (country is not null)
				{
					orderBuilder.ShippingCountry(country);
				}
			}
			if (template.CellShippingPhone.Row == i)
			{
				var phone = GetColumnStringOrNull(columns, template.CellShippingPhone.Column, errorsFromRead, "Header item \"Shipping Customer Phone\"", fileLineNumber);
				if (phone is not null)
				{
					orderBuilder.ShippingPhone(phone);
				}
			}
			if (template.CellShippingEmail.Row == i)
			{
				var email = GetColumnStringOrNull(columns, template.CellShippingEmail.Column, errorsFromRead, "Header item \"Shipping Customer Email\"", fileLineNumber);
				if (email is not null)
				{
					orderBuilder.ShippingEmail(email);
				}
			}

			if (template.CellUserDefined.Row == i)
			{
				var userDefined = GetColumnStringOrNull(columns, template.CellUserDefined.Column, errorsFromRead, "Header item \"User Defined\"", fileLineNumber);
				if (userDefined is not null)
				{
					orderBuilder.UserDefined(userDefined);
				}
			}
		}

		// Line items without an id column get consecutive numbers from 1. Filtered or invalid rows
		// do not use up a number.
		int lineItemNumber = 1;
		while (streamReader.ReadLine() is string line)
		{
			fileLineNumber++;
			var columns = ParseColumnsFromLine(line);

			if (columns.All(static column => column.Trim().Length == 0))
			{
				continue;
			}

			// The same filter and required-field rules as in the multi-order reader apply, but no
			// order-name column is needed.
			var lineItem = GetLineItemOrNull(columns, template.Columns, template.FilterColumn, template.FilterPattern, lineItemNumber, errorsFromRead, fileLineNumber);
			if (lineItem is not null)
			{
				lineItemNumber++;
				orderBuilder.AddLineItem(lineItem);
			}
		}

		// This sees every message gathered so far, header and line items alike. No check for an
		// empty order is made here, unlike the multi-order reader.
		if (errors.Count != 0)
		{
			return null;
		}
		return orderBuilder.Build();
	}

	/// <summary>
	/// Returns the raw cell text at a zero-based column, untrimmed and possibly empty. -1 gives
	/// null with no message. An index past the row's end gives null and records a message that uses
	/// the 1-based column.
	/// </summary>
	private static string? GetColumnStringOrNull(string[] columns, int columnIndex, List<string> errors, string userReadableName, int fileLineNumber)
	{
		if (columnIndex == -1)
		{
			return null;
		}

		if (columnIndex >= columns.Length)
		{
			// With 5 cells, index 5 fails and the message reads "column 6 not within given 5
			// columns".
			errors.Add($"Order data is incomplete at line {fileLineNumber}: {userReadableName} located at column {columnIndex + 1} not within given {columns.Length} columns in CSV");
			return null;
		}
		else
		{
			return columns[columnIndex];
		}
	}

	/// <summary>
	/// Builds one line item from a row, or returns null when the filter rejects the row or a
	/// required field is absent or malformed. Part id, quantity, width and height are required.
	/// Thickness, user message and the eighteen custom fields are optional. Reading goes on after
	/// the first failure so one row reports all of its problems.
	/// </summary>
	private static LineItem? GetLineItemOrNull(
		string[] columns,
		TemplateColumns templateColumns,
		int filterColumn,
		string filterPattern,
		int nextLineItemNumber,
		List<string> errors,
		int fileLineNumber
	)
	{
		LineItemBuilder lineItemBuilder = new();
		bool valid = true;

		// The filter applies only when its column is set and present. Regex.IsMatch looks for the
		// pattern anywhere in the cell unless the pattern is anchored, and a rejected row returns
		// null with no message.
		var filterField = GetColumnStringOrNull(columns, filterColumn, errors, "Filter Field", fileLineNumber);
		if (filterField is not null && !Regex.IsMatch(filterField, filterPattern))
		{
			return null;
		}

		// A row with an id column uses that id as given, so ids may repeat or skip. Without one,
		// the caller's running number is used.
		var lineItemIdString = GetColumnStringOrNull(columns, templateColumns.ColumnLineItemId.FileColumn, errors, templateColumns.ColumnLineItemId.Name, fileLineNumber);
		if (lineItemIdString is not null)
		{
			if (int.TryParse(lineItemIdString, out int lineItemId))
			{
				lineItemBuilder.LineNumber(lineItemId);
			}
			else
			{
				errors.Add($"Order data is invalid at line {fileLineNumber}: {templateColumns.ColumnLineItemId.Name} MUST be a valid integer");
				valid = false;
			}
		}
		else
		{
			// Reached for an unset id column and also for a row too short to reach it. In the
			// short-row case a message has already been recorded.
			lineItemBuilder.LineNumber(nextLineItemNumber);
		}

		var partIdString = GetColumnStringOrNull(columns, templateColumns.ColumnPartId.FileColumn, errors, templateColumns.ColumnPartId.Name, fileLineNumber);
		if (partIdString is not null)
		{
			lineItemBuilder.PartId(partIdString);
		}
		else
		{
			// With an unset part-id column every row is dropped without a message. A short row
			// gets its message from the helper.
			valid = false;
		}

		var quantityRequiredString = GetColumnStringOrNull(columns, templateColumns.ColumnQuantityRequired.FileColumn, errors, templateColumns.ColumnQuantityRequired.Name, fileLineNumber);
		if (quantityRequiredString is not null)
		{
			// int.TryParse(string) uses the current culture and integer style, so "12" passes
			// while "12.0" or "1,200" is reported.
			if (int.TryParse(quantityRequiredString, out int quantityRequired))
			{
				lineItemBuilder.QuantityRequired(quantityRequired);
			}
			else
			{
				errors.Add($"Order data is invalid at line {fileLineNumber}: {templateColumns.ColumnQuantityRequired.Name} MUST be a valid integer");
				valid = false;
			}
		}
		else
		{
			valid = false;
		}

		var widthString = GetColumnStringOrNull(columns, templateColumns.ColumnWidth.FileColumn, errors, templateColumns.ColumnWidth.Name, fileLineNumber);
		if (widthString is not null)
		{
			// Dimensions also accept forms with a space before the point or a trailing fraction,
			// such as "3 1/2".
			if (ReadDoubleFractionalNumber(widthString, out double width))
			{
				lineItemBuilder.Width(width);
			}
			else
			{
				errors.Add($"Order data is invalid at line {fileLineNumber}: {templateColumns.ColumnWidth.Name} Required MUST be a valid number");
				valid = false;
			}
		}
		else
		{
			valid = false;
		}

		var heightString = GetColumnStringOrNull(columns, templateColumns.ColumnHeight.FileColumn, errors, templateColumns.ColumnHeight.Name, fileLineNumber);
		if (heightString is not null)
		{
			if (ReadDoubleFractionalNumber(heightString, out double height))
			{
				lineItemBuilder.Height(height);
			}
			else
			{
				errors.Add($"Order data is invalid at line {fileLineNumber}: {templateColumns.ColumnHeight.Name} Required MUST be a valid number");
				valid = false;
			}
		}
		else
		{
			valid = false;
		}

		// Thickness has no else branch, so an absent value leaves the row valid.
		var thicknessString = GetColumnStringOrNull(columns, templateColumns.ColumnThickness.FileColumn, errors, templateColumns.ColumnThickness.Name, fileLineNumber);
		if (thicknessString is not null)
		{
			if (ReadDoubleFractionalNumber(thicknessString, out double thickness))
			{
				lineItemBuilder.Thickness(thickness);
			}
			else
			{
				errors.Add($"Order data is invalid at line {fileLineNumber}: {templateColumns.ColumnThickness.Name} Required MUST be a valid number");
				valid = false;
			}
		}

		// Text fields are stored as found, including empty strings. Only a null from the helper
		// skips them.
		var userMessage = GetColumnStringOrNull(columns, templateColumns.ColumnUserMessage.FileColumn, errors, templateColumns.ColumnUserMessage.Name, fileLineNumber);
		if (userMessage is not null)
		{
			lineItemBuilder.UserMessage(userMessage);
		}

		var custom01 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom01.FileColumn, errors, templateColumns.ColumnCustom01.Name, fileLineNumber);
		if (custom01 is not null)
		{
			lineItemBuilder.UserDefined01(custom01);
		}

		var custom02 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom02.FileColumn, errors, templateColumns.ColumnCustom02.Name, fileLineNumber);
		if (custom02 is not null)
		{
			lineItemBuilder.UserDefined02(custom02);
		}

		var custom03 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom03.FileColumn, errors, templateColumns.ColumnCustom03.Name, fileLineNumber);
		if (custom03 is not null)
		{
			lineItemBuilder.UserDefined03(custom03);
		}

		var custom04 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom04.FileColumn, errors, templateColumns.ColumnCustom04.Name, fileLineNumber);
		if (custom04 is not null)
		{
			lineItemBuilder.UserDefined04(custom04);
		}

		var custom05 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom05.FileColumn, errors, templateColumns.ColumnCustom05.Name, fileLineNumber);
		if (custom05 is not null)
		{
			lineItemBuilder.UserDefined05(custom05);
		}

		var custom06 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom06.FileColumn, errors, templateColumns.ColumnCustom06.Name, fileLineNumber);
		if (custom06 is not null)
		{
			lineItemBuilder.UserDefined06(custom06);
		}

		var custom07 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom07.FileColumn, errors, templateColumns.ColumnCustom07.Name, fileLineNumber);
		if (custom07 is not null)
		{
			lineItemBuilder.UserDefined07(custom07);
		}

		var custom08 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom08.FileColumn, errors, templateColumns.ColumnCustom08.Name, fileLineNumber);
		if (custom08 is not null)
		{
			lineItemBuilder.UserDefined08(custom08);
		}

		var custom09 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom09.FileColumn, errors, templateColumns.ColumnCustom09.Name, fileLineNumber);
		if (custom09 is not null)
		{
			lineItemBuilder.UserDefined09(custom09);
		}

		var custom10 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom10.FileColumn, errors, templateColumns.ColumnCustom10.Name, fileLineNumber);
		if (custom10 is not null)
		{
			lineItemBuilder.UserDefined10(custom10);
		}

		var custom11 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom11.FileColumn, errors, templateColumns.ColumnCustom11.Name, fileLineNumber);
		if (custom11 is not null)
		{
			lineItemBuilder.UserDefined11(custom11);
		}

		var custom12 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom12.FileColumn, errors, templateColumns.ColumnCustom12.Name, fileLineNumber);
		if (custom12 is not null)
		{
			lineItemBuilder.UserDefined12(custom12);
		}

		var custom13 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom13.FileColumn, errors, templateColumns.ColumnCustom13.Name, fileLineNumber);
		if (custom13 is not null)
		{
			lineItemBuilder.UserDefined13(custom13);
		}

		var custom14 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom14.FileColumn, errors, templateColumns.ColumnCustom14.Name, fileLineNumber);
		if (custom14 is not null)
		{
			lineItemBuilder.UserDefined14(custom14);
		}

		var custom15 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom15.FileColumn, errors, templateColumns.ColumnCustom15.Name, fileLineNumber);
		if (custom15 is not null)
		{
			lineItemBuilder.UserDefined15(custom15);
		}

		var custom16 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom16.FileColumn, errors, templateColumns.ColumnCustom16.Name, fileLineNumber);
		if (custom16 is not null)
		{
			lineItemBuilder.UserDefined16(custom16);
		}

		var custom17 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom17.FileColumn, errors, templateColumns.ColumnCustom17.Name, fileLineNumber);
		if (custom17 is not null)
		{
			lineItemBuilder.UserDefined17(custom17);
		}

		var custom18 = GetColumnStringOrNull(columns, templateColumns.ColumnCustom18.FileColumn, errors, templateColumns.ColumnCustom18.Name, fileLineNumber);
		if (custom18 is not null)
		{
			lineItemBuilder.UserDefined18(custom18);
		}

		// Build is reached only for a valid row, so a rejected row never runs the builder's own
		// checks.
		if (valid)
		{
			return lineItemBuilder.Build();
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Copies order-level cells from the first row of an order name into its builder. It returns
	/// false only when Test Thickness cannot be read as true or false. Short-row messages from the
	/// helper do not change the result, though the read as a whole still fails on them.
	/// </summary>
	private static bool GetOrderDataFromLine(
		OrderBuilder orderBuilder,
		string[] columns,
		TemplateMultiOrder template,
		List<string> errors,
		int fileLineNumber
	)
	{
		bool valid = true;

		var packListTemplate = GetColumnStringOrNull(columns, template.ColumnPackListTemplate, errors, "Pack List Template", fileLineNumber);
		if (packListTemplate is not null)
		{
			orderBuilder.PackListTemplate(packListTemplate);
		}
		var partLabelTemplate = GetColumnStringOrNull(columns, template.ColumnPartLabelTemplate, errors, "Part Label Template", fileLineNumber);
		if (partLabelTemplate is not null)
		{
			orderBuilder.PartLabelTemplate(partLabelTemplate);
		}
		var stringTestThickness = GetColumnStringOrNull(columns, template.ColumnTestThickness, errors, "Test Thickness", fileLineNumber);
		if (stringTestThickness is not null)
		{
			// ToUpperInvariant makes the match ignore case, so "yes", "Yes" and "true" all give
			// true. Spaces are not trimmed, so " yes" falls through to the error.
			if (stringTestThickness.ToUpperInvariant() is "TRUE" or "YES")
			{
				orderBuilder.TestThicknessDim(true);
			}
			else if (stringTestThickness.ToUpperInvariant() is "FALSE" or "NO" or "")
			{
				// An empty cell reaches this branch and counts as false.
				orderBuilder.TestThicknessDim(false);
			}
			else
			{
				errors.Add($"Order data is incomplete at line {fileLineNumber}: Test Thickness located at column {template.ColumnTestThickness + 1} could not be interpreted as a \"Yes\"/\"True\" or \"No\"/\"False\"");
				valid = false;
			}
		}

		// Billing and shipping fields are optional. A null from the helper leaves the builder
		// untouched.
		var customerName = GetColumnStringOrNull(columns, template.ColumnBillingCustomerName, errors, "Billing Customer Name", fileLineNumber);
		if (customerName is not null)
		{
			orderBuilder.BillingName(customerName);
		}
		var address1 = GetColumnStringOrNull(columns, template.ColumnBillingAddress1, errors, "Billing Address 1", fileLineNumber);
		if (address1 is not null)
		{
			orderBuilder.BillingAddress1(address1);
		}
		var address2 = GetColumnStringOrNull(columns, template.ColumnBillingAddress2, errors, "Billing Address 2", fileLineNumber);
		if (address2 is not null)
		{
			orderBuilder.BillingAddress2(address2);
		}
		var city = GetColumnStringOrNull(columns, template.ColumnBillingCity, errors, "Billing City", fileLineNumber);
		if (city is not null)
		{
			orderBuilder.BillingCity(city);
		}
		var state = GetColumnStringOrNull(columns, template.ColumnBillingState, errors, "Billing State", fileLineNumber);
		if (state is not null)
		{
			orderBuilder.BillingState(state);
		}
		var zip = GetColumnStringOrNull(columns, template.ColumnBillingZip, errors, "Billing Zip", fileLineNumber);
		if (zip is not null)
		{
			orderBuilder.BillingZip(zip);
		}
		var country = GetColumnStringOrNull(columns, template.ColumnBillingCountry, errors, "Billing Country", fileLineNumber);
		if (country is not null)
		{
			orderBuilder.BillingCountry(country);
		}
		var phone = GetColumnStringOrNull(columns, template.ColumnBillingPhone, errors, "Billing Phone", fileLineNumber);
		if (phone is not null)
		{
			orderBuilder.BillingPhone(phone);
		}
		var email = GetColumnStringOrNull(columns, template.ColumnBillingEmail, errors, "Billing Email", fileLineNumber);
		if (email is not null)
		{
			orderBuilder.BillingEmail(email);
		}

		var shippingCustomerName = GetColumnStringOrNull(columns, template.ColumnShippingCustomerName, errors, "Shipping Customer Name", fileLineNumber);
		if (shippingCustomerName is not null)
		{
			orderBuilder.ShippingName(shippingCustomerName);
		}
		var shippingAddress1 = GetColumnStringOrNull(columns, template.ColumnShippingAddress1, errors, "Shipping Address 1", fileLineNumber);
		if (shippingAddress1 is not null)
		{
			orderBuilder.ShippingAddress1(shippingAddress1);
		}
		var shippingAddress2 = GetColumnStringOrNull(columns, template.ColumnShippingAddress2, errors, "Shipping Address 2", fileLineNumber);
		if (shippingAddress2 is not null)
		{
			orderBuilder.ShippingAddress2(shippingAddress2);
		}
		var shippingCity = GetColumnStringOrNull(columns, template.ColumnShippingCity, errors, "Shipping City", fileLineNumber);
		if (shippingCity is not null)
		{
			orderBuilder.ShippingCity(shippingCity);
		}
		var shippingState = GetColumnStringOrNull(columns, template.ColumnShippingState, errors, "Shipping State", fileLineNumber);
		if (shippingState is not null)
		{
			orderBuilder.ShippingState(shippingState);
		}
		var shippingZip = GetColumnStringOrNull(columns, template.ColumnShippingZip, errors, "Shipping Zip", fileLineNumber);
		if (shippingZip is not null)
		{
			orderBuilder.ShippingZip(shippingZip);
		}
		var shippingCountry = GetColumnStringOrNull(columns, template.ColumnShippingCountry, errors, "Shipping Country", fileLineNumber);
		if (shippingCountry is not null)
		{
			orderBuilder.ShippingCountry(shippingCountry);
		}
		var shippingPhone = GetColumnStringOrNull(columns, template.ColumnShippingPhone, errors, "Shipping Phone", fileLineNumber);
		if (shippingPhone is not null)
		{
			orderBuilder.ShippingPhone(shippingPhone);
		}
		var shippingEmail = GetColumnStringOrNull(columns, template.ColumnShippingEmail, errors, "Shipping Email", fileLineNumber);
		if (shippingEmail is not null)
		{
			orderBuilder.ShippingEmail(shippingEmail);
		}

		var userDefined = GetColumnStringOrNull(columns, template.ColumnUserDefined, errors, "User Defined", fileLineNumber);
		if (userDefined is not null)
		{
			orderBuilder.UserDefined(userDefined);
		}

		return valid;
	}

	/// <summary>
	/// Splits one line into cells at commas. The quotes around a quoted cell are dropped from the
	/// cell text, and a doubled quote inside them gives one. A line holding only "a," gives two
	/// cells, the second one empty, as a spreadsheet writes an empty last cell.
	/// </summary>
	public static string[] ParseColumnsFromLine(string line)
	{
		// Split points:
		// Any comma that is not enclosed in "quotes"
		// Note: A " introduces a "quote"
		// Note: Two "" pairs in a row is an escaped " and does not switch quote state
		IList<string> finalColumns = [];
		// Collects the current cell's characters and is cleared each time a cell is emitted.
		StringBuilder currentColumn = new();
		// Each cell begins in StartColumn. Only a quote seen there opens quoting, so a quote in
		// the middle of an unquoted cell is kept as text.
		var state = ParseState.StartColumn;
		for (var i = 0; i < line.Length; i++)
		{
			var c = line[i];
			switch (state)
			{
				case ParseState.StartColumn:
					// A comma at the start of a cell emits an empty cell: "a,,b" gives a, empty,
					// b.
					if (c == ',')
					{
						state = ParseState.StartColumn;
						finalColumns.Add(currentColumn.ToString());
						currentColumn.Clear();
						break;
					}
					else if (c == '"')
					{
						// The opening quote itself is not appended.
						state = ParseState.QuotedColumn;
						break;
					}
					else
					{
						state = ParseState.UnquotedColumn;
						currentColumn.Append(c);
						break;
					}

				case ParseState.UnquotedColumn:
					if (c == ',')
					{
						state = ParseState.StartColumn;
						finalColumns.Add(currentColumn.ToString());
						currentColumn.Clear();
						break;
					}
					else if (i == line.Length - 1)
					{
						// Don't forget to add the last character of the line
						currentColumn.Append(c);
						// The last cell is emitted here and the state reset, so the check after
						// the loop does not add it again. For "ab", "ab" is emitted at the b.
						state = ParseState.StartColumn;
						finalColumns.Add(currentColumn.ToString());
						currentColumn.Clear();
						break;
					}
					else
					{
						currentColumn.Append(c);
						break;
					}

				case ParseState.QuotedColumn:
					// A quote followed by a second quote is an escape. One quote is appended and
					// i++ skips the other, so four quotes in a row give a cell holding one quote.
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						// An escaped quote: one is kept in the column text
						currentColumn.Append(c);
						i++;
					}
					else if (c == '"')
					{
						// The closing quote is not kept; the cell runs on to the next comma
						state = ParseState.UnquotedColumn;
					}
					else
					{
						// Commas inside the quotes are column text
						currentColumn.Append(c);
					}
					break;

				default:
					// ParseState has three values, each handled above, so this throws only if a
					// state is added without a case here.
					throw new CsvParsingException($"Unexpected internal state. Line {line} column {i}");
			}
		}

		// A one-character column, a quoted column closed at the very end of the line, one whose
		// quotes never close, or the empty cell after a trailing comma is still open here
		if (state is ParseState.UnquotedColumn or ParseState.QuotedColumn || line.EndsWith(','))
		{
			// For "a", the loop ends in UnquotedColumn and "a" is added. For "x,""", the loop ends
			// in UnquotedColumn after the empty quoted cell and adds an empty cell. For "a,", it
			// ends in StartColumn and the trailing comma adds the empty cell.
			finalColumns.Add(currentColumn.ToString());
		}

		// An empty line adds no cells and gives an empty array.
		return [.. finalColumns];
	}

	/// <summary>
	/// StartColumn means no character of the current cell has been seen yet. UnquotedColumn means
	/// inside a plain cell or after a closing quote. QuotedColumn means inside quotes, where commas
	/// are text.
	/// </summary>
	private enum ParseState
	{
		StartColumn,
		UnquotedColumn,
		QuotedColumn,
	}

	/// <summary>
	/// The text is first tried as a plain number in the invariant culture, whatever the machine's
	/// culture, so a period is always the decimal point. Otherwise the regex
	/// accepts a whole number with an optional decimal or fractional part, and surrounding spaces
	/// are allowed. For example, "3 1/2" gives 3 + 1/2 = 3.5, and "12 . 25" gives 12 + 0.25 =
	/// 12.25.
	/// </summary>
	private static bool ReadDoubleFractionalNumber(string input, out double number)
	{
		// Some mtm files have numbers in them that have spaces in them
		if (double.TryParse(input, CultureInfo.InvariantCulture, out number))
		{
			// Plain forms such as "2.75" or " 3 " end here.
			return true;
		}

		// Reached for text such as a space before the decimal point or a whole number followed by
		// a fraction.
		var match = FractionalParserRegex().Match(input);
		if (!match.Success)
		{
			return false;
		}

		// Group 1 holds the whole number.
		number = match.Groups[1].Success
			? double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture)
			: 0;

		if (match.Groups[3].Success)
		{
			// Group 3 holds the digits after the point. They are prefixed with "0." and added, so
			// "12 .25" gives 12 + 0.25 = 12.25.
			number += double.Parse("0." + match.Groups[3].Value, CultureInfo.InvariantCulture);
		}
		else
		{
			// Otherwise groups 4 and 5 are numerator and denominator, so "10 3/4" gives 10 + 3/4 =
			// 10.75.
			number +=
				double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) /
				double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
		}

		return true;
	}

	/// <summary>
	/// Group 1 is the whole part. Group 3 holds the decimal digits, and groups 4 and 5 the
	/// fraction. The regex source generator supplies the partial method below, which is why the
	/// class is partial.
	/// </summary>
	[GeneratedRegex(@"^\s*(\d+)(\s*\.(\d*)|\s+(\d+)\s*/\s*(\d+))?\s*$")]
	private static partial Regex FractionalParserRegex();
}
