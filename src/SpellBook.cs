/*
 * Pages through potionRecipes, showing each recipe's thumbnail, its ingredient sprites and its
 * unlock badges. Pages turn with the buttons or with a horizontal swipe of more than 85 pixels.
 * Each turn plays a page animation and restarts SetContent, which swaps the content after 0.5 s
 * and allows the next turn 0.5 s after that. CurrentRecipe exposes the shown recipe to
 * MenuManager.SelectPotionRecipe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpellBook : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("References")]
    public Image creatureImage;
    /// <summary>
    /// Holder i shows ingredients[i]. Its child 0 is skipped, and children 1 to n show
    /// miniGameTasks[0] to miniGameTasks[n-1].
    /// </summary>
    public Transform[] ingredientsHolders;
    public GameObject unlocked;
    public GameObject unlockedGolden;
    public GameObject buttonNextPage;
    public GameObject buttonPreviousPage;

    [Header("Data")]
    public List<PotionRecipe> potionRecipes;

    Vector2 beginDragPoint;
    float swipeTreshold = 85;
    bool swiped = false;

    int currentPage = 0;
    Coroutine crtn;

    public PotionRecipe CurrentRecipe 
    {
        get
        {
            return potionRecipes[currentPage];
        }
    }

    /// <summary>
    /// Starts false and becomes true only when a SetContent run finishes, so a new turn can't begin
    /// while content is still being swapped.
    /// </summary>
    bool pageTurned;

    void Awake()
    {
        // A zero delay shows the first recipe at once, but turns stay blocked for the final 0.5 s
        // wait.
        crtn = StartCoroutine(SetContent(0,0));
        buttonPreviousPage.SetActive(false);
    }

    public void BookNextPage()
    {
        // Both conditions must hold. With 3 recipes, the page goes 0 to 1, which shows the
        // previous button, and then 1 to 2, which hides the next button.
        if(currentPage < potionRecipes.Count-1 && pageTurned)
        {
            buttonPreviousPage.SetActive(true);
            pageTurned = false;
            currentPage++;
            GetComponentInChildren<Animator>().Play("BookNextPage",0,0);
            if(SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.BookNextPage);
            }
            // Stops any pending content update so it can't overwrite the new page.
            StopCoroutine(crtn);
            // The 0.5 s delay makes the content change partway through the page animation.
            crtn = StartCoroutine(SetContent(currentPage, 0.5f));

            if(currentPage == potionRecipes.Count-1)
            {
                buttonNextPage.SetActive(false);
            }
        }

    }

    public void BookPreviousPage()
    {
        if(currentPage > 0 && pageTurned)
        {
            buttonNextPage.SetActive(true);
            pageTurned = false;
            currentPage--;
            GetComponentInChildren<Animator>().Play("BookPreviousPage",0,0);
            if(SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.BookNextPage);
            }
            StopCoroutine(crtn);
            crtn = StartCoroutine(SetContent(currentPage, 0.5f));
            if(currentPage == 0)
            {
                buttonPreviousPage.SetActive(false);
            }
        }
    }

    IEnumerator SetContent(int index, float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("Book SetContent index " + index);
        creatureImage.sprite = potionRecipes[index].thumbnail;
        for(int i = 0; i < ingredientsHolders.Length; i++)
        {
            for(int j = 1; j < ingredientsHolders[i].childCount; j++)
            {
                // Each task item is cast to Sprite, so every task shown here must hold a Sprite.
                ingredientsHolders[i].transform.GetChild(j).GetComponent<Image>().sprite = (Sprite)potionRecipes[index].ingredients[i].miniGameTasks[j-1].taskItem;
            }
        }

        if(potionRecipes[index].Unlocked)
        {
        	Debug.Log("Ako ovo ne radi najebo si klinac");
            unlocked.SetActive(true);
            // The golden badge is shown only together with the unlocked badge. A locked recipe
            // hides both badges.
            if(potionRecipes[index].UnlockedGolden)
            {
                unlockedGolden.SetActive(true);
            }
            else
            {
                unlockedGolden.SetActive(false);
            }
        }
        else
        {
            unlocked.SetActive(false);
            unlockedGolden.SetActive(false);
        }
        // Turns stay blocked for another 0.5 s, about 1 s per turn in total.
        yield return new WaitForSeconds(0.5f);
        pageTurned = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginDragPoint = eventData.position;
    }

    public void OnDrag (PointerEventData eventData)
    {
        if (!swiped)
        {
            // The distance is the start x minus the current x. For example, a drag from 400 to 300
            // gives 100, which is more than 85, so a leftward swipe turns to the next page.
            if (beginDragPoint.x - eventData.position.x > swipeTreshold) {
                BookNextPage();
                // Setting swiped allows only one turn per drag, until OnEndDrag clears it.
                swiped = true;
            }
            if (beginDragPoint.x - eventData.position.x < -swipeTreshold) {
                BookPreviousPage();
                swiped = true;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        swiped = false;
    }
}
