/*
 * Shows a paged tutorial that pauses the game while open. Opening sets Time.timeScale to 0 and
 * registers the panel as Menu's active window, closing sets it back to 1, and one entry of Pages
 * is shown at a time.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour
{
    [SerializeField] GameObject[] Pages;
    [SerializeField] GameObject introPage;
    [SerializeField] GameObject pageIndex;
    /// <summary>
    /// Not reset on close, so reopening without OpenAtPage shows the last page viewed.
    /// </summary>
    int currentPage = 0;

    private void OnEnable()
    {
        Time.timeScale = 0;
    }

    public void OpenPanel()
    {
        Time.timeScale = 0;
        gameObject.SetActive(true);
        FindObjectOfType<Menu>().SetActiveWindow(gameObject);
    }
    public void ClosePanel()
    {
        Time.timeScale = 1;
        introPage.SetActive(false);
        gameObject.SetActive(false);
        FindObjectOfType<Menu>().SetBaseMenu();
    }
    public void OpenAtPage(int page)
    {
        pageIndex.SetActive(true);
        OpenPanel();

        // An out of range page still opens the panel but keeps the previous page.
        if (page >= 0 && page < Pages.Length)
        {
            Pages[currentPage].SetActive(false);
            currentPage = page;
            Pages[currentPage].SetActive(true);

        }
    }

    public void NextPage()
    {
        if(currentPage + 1 < Pages.Length)
        {
            Pages[currentPage].SetActive(false);
            currentPage++;
            Pages[currentPage].SetActive(true);

        }
    }

    public void PreviousPage()
    {
        if (currentPage > 0)
        {
            Pages[currentPage].SetActive(false);
            currentPage--;
            Pages[currentPage].SetActive(true);
        }
    }
}
