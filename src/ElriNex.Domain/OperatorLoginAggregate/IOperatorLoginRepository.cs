/*
 * Contract for storing operators by name, adding them with an optional PIN, authenticating,
 * deleting and changing PINs.
 */
using System.Collections.Generic;

namespace ElriNex.Domain.OperatorLoginAggregate;

public interface IOperatorLoginRepository
{
	IEnumerable<string> OperatorNames { get; }

	bool AddOperator(string name, string? pin  = null);
	bool AuthenticateOperator( string name, string pin );
	void DeleteOperator( string name );
	void SetOperatorPin( string name, string pin );
}
