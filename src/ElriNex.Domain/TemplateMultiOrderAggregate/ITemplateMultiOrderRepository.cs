/*
 * Contract for storing multi-order templates by name: list names, add, look up (null when absent),
 * remove.
 */
using System.Collections.Generic;

namespace ElriNex.Domain.TemplateMultiOrderAggregate;

public interface ITemplateMultiOrderRepository
{
	IEnumerable<string> TemplateNames { get; }

	void AddTemplate( TemplateMultiOrder orderTemplate );
	TemplateMultiOrder? MOTemplateByName( string name );
	void RemoveTemplate( string name );
}
