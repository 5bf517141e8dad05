// Stand-in for the TouchScript plug-in's TouchScript.Gestures namespace, written for this project.
// Five item-effect scripts only name the namespace (`using TouchScript.Gestures;`) and use nothing
// from it, so this provides the namespace and nothing else.
namespace TouchScript.Gestures
{
	internal static class NamespacePlaceholder
	{
	}
}
