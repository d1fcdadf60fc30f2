// Stand-in for the Google Mobile Ads plugin's namespace (not the plugin): src/PodesiScenu.cs only imports it.
// (UnityEngine.EventSystems, imported by src/Puzzle.cs, holds UIBehaviour in UnityEngine/UI.cs.)
namespace GoogleMobileAds.Api
{
}
