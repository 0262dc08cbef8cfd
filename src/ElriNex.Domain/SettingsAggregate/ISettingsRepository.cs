/*
 * Contract to read settings, write given settings, or write defaults for a root path.
 */
namespace ElriNex.Domain.SettingsAggregate;

public interface ISettingsRepository
{
	Settings DeserializeSettings();
	void SerializeDefaultSettings( string defaultRootStoragePath );
	void SerializeSettings( Settings settings );
}
