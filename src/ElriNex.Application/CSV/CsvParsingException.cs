/*
 * Exception type the CSV line splitter throws on an unexpected parse state.
 */
using System;

namespace ElriNex.Application.CSV;

internal sealed class CsvParsingException : Exception
{
	public CsvParsingException(string message) : base(message) { }
}
