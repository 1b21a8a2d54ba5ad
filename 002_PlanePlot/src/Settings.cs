/*
 * Empty class with only a default constructor; it holds no settings.
 */
namespace PlanePlot
{
	public class Settings
	{
		public Settings()
		{
		}
	}
}
