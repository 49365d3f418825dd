using UnityEngine;

// The hall's letter: an archive file of one part. Its 3D view holds the part's tab and a page
// that, clicked, opens the letter's text a page at a time.
public static partial class Rooms
{
    public const string LetterItem = "Archive_Letter";
    public const string LetterHintable = "Hall_Letter";
    public const string LetterPart = "Letter_Part1";
    public const string LetterText = "Letter_Text";

    public static GameObject LetterPrefab()
    {
        return EngineHost.CreatePrefab("Item3D_" + LetterItem, go =>
        {
            MeshRenderer paper = go.AddComponent<MeshRenderer>();
            GameObject tabs = Build.Go("Tabs", go.transform);
            GameObject tab = Build.Go(LetterPart, tabs.transform);
            Build.Go("On", tab.transform).AddComponent<ItemObsClick>();
            Build.Go("Off", tab.transform).AddComponent<ItemObsClick>();
            GameObject page = Build.Go("Page", go.transform);
            page.AddComponent<BoxCollider>().size = new Vector3(1f, 1.4f, 0.05f);
            ItemObservationBase.TabsPositions tabPositions = Serialized(new ItemObservationBase.TabsPositions { tabID = LetterPart, tabRootObject = tab });
            tabPositions.objectsInPage.Add(page.AddComponent<ItemObsClick>());
            ItemObservationBase.ArchiveLetter archive = go.AddComponent<ItemObservationBase>().ArchiveLetterController;
            archive.ArchiveFileEnabled = true;
            archive.TabsRoot = tabs.transform;
            archive.TextureRenderer = paper;
            archive.TabsDefinition.Add(tabPositions);
        });
    }
}
