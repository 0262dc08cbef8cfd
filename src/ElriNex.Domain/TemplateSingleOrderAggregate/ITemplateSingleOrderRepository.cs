/*
 * Contract for storing single-order templates by name: list names, add, look up (null when
 * absent), remove.
 */
using System.Collections.Generic;

namespace ElriNex.Domain.TemplateSingleOrderAggregate;

public interface ITemplateSingleOrderRepository
{
	IEnumerable<string> TemplateNames { get; }

	void AddTemplate( TemplateSingleOrder orderTemplate );
	TemplateSingleOrder? SOTemplateByName( string name );
	void RemoveTemplate( string name );
}
