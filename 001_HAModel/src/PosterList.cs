/// <summary>
/// PosterListData holds a set of entries and one click handler. PosterList fills its child posters
/// with the first min(count, size) entries and clears the rest. Unlike PosterGrid, it has no "more"
/// entry.
/// </summary>
public class PosterListData
{
    public PosterListData() { }

    public System.Action<object> OnClickVideoHandler { get; set; }
    public PosterComData[] PosterComDataArray { get; set; }
}

class PosterList : ComponentBase
{
    private int size;

    private PosterCom[] allPosterComs;

    private PosterListData data;

    public int Size
    {
        get { return size; }
    }

    public override void Init()
    {
        allPosterComs = transform.GetComponentsInChildren<PosterCom>(true);
        size = allPosterComs.Length;
        // May be null. The posters then run without a hover tween.
        RecommendVideoListPosterHoverTween tween = transform.GetComponent<RecommendVideoListPosterHoverTween>();
        for (int i = 0; i < size; i++)
        {
            allPosterComs[i].Init(tween);
        }
    }

    private void Clean()
    {
        for (int i = 0; i < allPosterComs.Length; i++)
        {
            allPosterComs[i].SetData(null);
        }
    }

    public void SetData(PosterListData posterlistData)
    {
        // The same reference is ignored, so changes made inside that object are not redrawn.
        if (data == posterlistData)
        {
            return;
        }

        data = posterlistData;
        if (data == null)
        {
            Clean();
            return;
        }

        PosterComData[] posterComDataArray = data.PosterComDataArray;
        PosterComData posterComData = null;

        // Entries beyond the number of posters are dropped. For example, 8 entries on 6 posters
        // shows the first 6.
        int validNum = System.Math.Min(posterComDataArray.Length, size);
        for (int i = 0; i < validNum; i++)
        {
            posterComData = posterComDataArray[i];
            allPosterComs[i].SetData(posterComData);
            // Assigned after SetData, because PosterCom.SetData clears the handler.
            allPosterComs[i].OnClickHandler = data.OnClickVideoHandler;
        }

        if (validNum < size)
        {
            for (int i = validNum; i < size; i++)
            {
                allPosterComs[i].SetData(null);
            }
        }
    }
}
