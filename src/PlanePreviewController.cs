/*
 * Draws a plane from its part ids by setting each Image from the matching shop item and hiding
 * parts with no item. The propeller uses the engine's item. When asked to fly, it alternates
 * between stopped and working sprites in a coroutine that each refresh replaces.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlanePreviewController : MonoBehaviour
{
    // Parts
    public Image body;
    public Image tail;
    public Image engine;
    public Image engineCover;
    public Image cabin;
    public Image wings;

    public Image propeller;

    private Coroutine _propellerRotateCoroutine;

    /// <summary>
    /// Cached and reused for every wait, so the loop allocates nothing per step.
    /// </summary>
    private WaitForSeconds _propellerRotateInterval = new WaitForSeconds(0.1f);

    public void RefreshPlane(PlaneBuilder builder, bool fly = false)
    {
        InitPart(body, builder.bodyId);
        InitPart(tail, builder.tailId);
        InitPart(engine, builder.engineId);
        InitPart(engineCover, builder.engineCoverId);
        InitPart(cabin, builder.cabinId);
        InitPart(wings, builder.wingsId);

        InitPropeller(propeller, builder.engineId, fly);
    }

    private void InitPart(Image image, string key)
    {
        // A key with no shop item hides the slot rather than leaving the previous sprite visible.
        ShopItemDescription item = ShopItemsController.instance.GetItemById(key);
        if (item != null)
        {
            image.sprite = item.GetMainSprite();
            image.gameObject.SetActive(true);
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    private void InitPropeller(Image image, string key, bool fly = false)
    {
        ShopItemDescription item = ShopItemsController.instance.GetItemById(key);

        // An earlier rotation stops on every refresh, flying or not.
        //strange unity bug https://forum.unity.com/threads/stopcoroutine-and-null-reference-problem.399017/
        if (_propellerRotateCoroutine != null)
        {
            StopCoroutine(_propellerRotateCoroutine);
        }

        if (item != null)
        {
            // Starts from the stopped sprite, which is also what a non-flying preview keeps.
            image.sprite = item.propellerStopped;
            image.gameObject.SetActive(true);

            if (fly)
            {
                _propellerRotateCoroutine = StartCoroutine(PropellerRotation(image, item));
            }
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loops until stopped by StopCoroutine or by the object being disabled. Odd steps show the
    /// working sprite, so the image flips every 0.1 seconds, a full cycle each 0.2.
    /// </summary>
    private IEnumerator PropellerRotation(Image image, ShopItemDescription item)
    {
        int counter = 0;

        while (true)
        {
            yield return _propellerRotateInterval;

            counter++;
            image.sprite = counter % 2 != 0 ? item.propellerWorking : item.propellerStopped;
        }
    }
}
