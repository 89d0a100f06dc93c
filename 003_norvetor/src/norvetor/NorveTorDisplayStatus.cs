using System.Resources;

namespace norvetor
{
	/// <summary>
	/// support class for graph display.
	/// </summary>
	public class NorveTorDisplayStatus
	{

    public bool graphMasked;
    public bool autoScale;          // Y axis scaling flags
    public float displayYMaxValue;  // Maximum Y axis value
    public float displayYMinValue;  // Minimum Y axis value
    public GraphZoom graphZoom;
    public GraphYVisibleStruct graphYVisible;
    /// <summary>
    /// create display status
    /// </summary>
    /// <param name="graphData">graph data</param>
    public NorveTorDisplayStatus(NorveTorData graphData)
    {
      // The zoom list is created once here. Update below never clears it, so zoom history survives
      // a data update.
      graphZoom = new GraphZoom();
      Update(graphData);
    }
    /// <summary>
    /// update display status.
    /// </summary>
    /// <param name="graphData"></param>
    public void Update(NorveTorData graphData)
    {
      // Resets masking, turns auto-scaling on, and sets both the visible and the displayed Y
      // ranges to the data's full range.
      graphMasked = false;

      autoScale = true;
      graphYVisible.yVisibleMin = graphData.graphData.dataInfo.yDataMinValue;
      graphYVisible.yVisibleMax = graphData.graphData.dataInfo.yDataMaxValue;
      displayYMaxValue = graphData.graphData.dataInfo.yDataMaxValue;
      displayYMinValue = graphData.graphData.dataInfo.yDataMinValue;
    }

    #region Create and delete the zoom list
    public void DestroyZoomList()
    {
      // Clear all the items in the list
      graphZoom.Clear();
    }

    /// <summary>
    /// Pushes a zoom step. RemoveLastZoomListItem takes the most recent one off, so entries come
    /// back in reverse order of adding.
    /// </summary>
    public void AddZoomInListItem(long zoomStartTime, long zoomEndTime, float zoomMinY, float zoomMaxY)
    {
      GraphZoomStruct tmpZoomRect;
      // Create a new zoom rectangle entry
      tmpZoomRect.zoomStartTime = zoomStartTime;
      tmpZoomRect.zoomEndTime = zoomEndTime;
      tmpZoomRect.zoomMinY = zoomMinY;
      tmpZoomRect.zoomMaxY = zoomMaxY;
      // Add it to the list
      graphZoom.Add(tmpZoomRect);
    }

    /// <summary>
    /// Returns false with all four outputs zero when the list is empty.
    /// </summary>
    public bool RemoveLastZoomListItem(out long zoomStartTime, out long zoomEndTime, out float zoomMinY, out float zoomMaxY)
    {
      GraphZoomStruct tmpZoomRect;
      bool rc;
      // Remove the last item from the list and return it.
      rc = graphZoom.RemoveLast(out tmpZoomRect);
      if (rc)
      {
        zoomStartTime = tmpZoomRect.zoomStartTime;
        zoomEndTime = tmpZoomRect.zoomEndTime;
        zoomMinY = tmpZoomRect.zoomMinY;
        zoomMaxY = tmpZoomRect.zoomMaxY;
        return rc;
      }
      zoomStartTime = 0;
      zoomEndTime = 0;
      zoomMinY = 0;
      zoomMaxY = 0;
      return rc;
    }
    #endregion
	}
}
