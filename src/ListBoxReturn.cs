/// <summary>
/// Result of a list box: either one picked index and string, or a selection array with one entry
/// per item, plus double-click, click and hover flags. The first constructor leaves selectedArray
/// null.
/// </summary>
public class ListBoxReturn
{
    public ListBoxReturn(int index, string @string, bool doubleClick)
    {
        this.index = index;
        this.@string = @string;
        this.doubleClick = doubleClick;
    }

    public ListBoxReturn(bool[] selectedArray, bool doubleClick)
    {
        this.index = 0;
        this.@string = string.Empty;
        this.doubleClick = doubleClick;
        this.selectedArray = selectedArray;
    }

    public int index;

    public string @string;

    public bool doubleClick;

    public bool[] selectedArray;

    public bool click = false;

    public bool mouseOver = false;
}
