// Stand-in for Android's Android.App.Activity (minimal: only the type, as Acr.UserDialogs.Init takes it).
namespace Android.App
{
    public class Activity
    {
    }
}
