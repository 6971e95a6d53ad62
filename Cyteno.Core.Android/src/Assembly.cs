/*
 * Provides an empty static Init method; calling it runs no code.
 */
namespace Cyteno.Core.Android;

public class Assembly
{
	public static void Init()
	{
	}
}
