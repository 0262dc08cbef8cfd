/*
 * Contract for storing orders, listing their names, finding one by name, and removing them.
 */
using System.Collections.Generic;

namespace ElriNex.Domain.OrderAggregate;

public interface IOrderRepository
{
	IEnumerable<string> OrderNames { get; }

	Order? OrderByName( string name );
	void AddOrder( Order order );
	void RemoveOrder( Order order );
	void DeleteAll();
}
