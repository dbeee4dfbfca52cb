/*
 * Switches a propeller's sprite between the working and stopped images from a shop item. Init must
 * run first to cache the renderer, and a null item leaves both sprites unset.
 */
using UnityEngine;

public class Propeller : MonoBehaviour {

    Sprite work;
    Sprite stop;

    SpriteRenderer m_SpriteRenderer;

    public void Init(ShopItemDescription item) {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        if (item != null) {
            work = item.propellerWorking;
            stop = item.propellerStopped;
        }
        Work();
    }

    public void Work() {
        m_SpriteRenderer.sprite = work;
    }

    public void Stop() {
        m_SpriteRenderer.sprite = stop;
    }

}
