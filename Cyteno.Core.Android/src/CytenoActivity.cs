/*
 * Activity base that records its creation bundle and its own instance in statics, so code without
 * an activity reference can reach them. The GetContext and GetActivity helpers fall back from the
 * Android application context to the Forms context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Cyteno.Core.Android;

public class CytenoActivity : FormsApplicationActivity
{
	public static global::Android.OS.Bundle AppBundle { get; private set; }

	public static global::Android.App.Activity AppActivity { get; private set; }

	protected override void OnCreate(global::Android.OS.Bundle bundle)
	{
		// These are set before base.OnCreate runs, so anything reached during Forms startup can
		// already read them.
		AppBundle = bundle;
		AppActivity = this;

		base.OnCreate(bundle);
	}

	protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data)
	{
		base.OnActivityResult(requestCode, resultCode, data);
	}

	public static global::Android.Content.Context GetContext()
	{
		return (global::Android.App.Application.Context is null ?
			 Forms.Context
			: global::Android.App.Application.Context);
	}

	/// <summary>
	/// This returns null when neither context is an Activity.
	/// </summary>
	public static global::Android.App.Activity GetActivity()
	{
		return (global::Android.App.Application.Context as global::Android.App.Activity
		      ?? Forms.Context as global::Android.App.Activity);
	}
}
