/*
 * Maps a TValue to a processed value of the same type.
 */
namespace LanneTra.Configuration
{
	internal interface IValuePreprocessor<TValue>
	{
		TValue GetValue(TValue value);
	}
}
