using UnityEngine;

/// <summary>
/// Base of the paged lists: shows contentsPerPage entries of the list from the current page.
/// </summary>
public abstract class BookCtrl : MonoBehaviour
{
    public int crntPage = 0;

    public abstract int contentsPerPage { get; }

    protected abstract int getListCount();

    protected abstract void initContents();

    protected abstract void setContents(int indexFrom, int contentsNum);

    public int getMaxPage()
    {
        // An empty list still has one (empty) page.
        if (contentsPerPage <= 0 || getListCount() <= 0)
        {
            return 1;
        }
        return (getListCount() + contentsPerPage - 1) / contentsPerPage;
    }

    public string getPageNum()
    {
        return (crntPage + 1) + "/" + getMaxPage();
    }

    public void nextPage()
    {
        if (crntPage + 1 < getMaxPage())
        {
            crntPage++;
        }
        refreshPage();
    }

    public void prevPage()
    {
        if (crntPage > 0)
        {
            crntPage--;
        }
        refreshPage();
    }

    public void refreshPage()
    {
        crntPage = Mathf.Clamp(crntPage, 0, getMaxPage() - 1);
        int count = getListCount();
        if (count <= 0 || contentsPerPage <= 0)
        {
            initContents();
            return;
        }
        int indexFrom = crntPage * contentsPerPage;
        setContents(indexFrom, System.Math.Min(contentsPerPage, count - indexFrom));
    }
}
