/*
 * Contract that reads four axis configurations, Cx, Cz, Rx and Rz, together, or writes defaults.
 */
namespace ElriNex.Domain.ProRfAxisConfigurationAggregate;

public interface IProRfAxisConfigurationRepository
{
	( ProRfAxisConfiguration Cx,
	  ProRfAxisConfiguration Cz,
	  ProRfAxisConfiguration Rx,
	  ProRfAxisConfiguration Rz ) DeserializeAxisConfiguration();
	void SerializeDefaultAxes();
}
