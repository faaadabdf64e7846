/*
 * Swaps this UI Image's sprite to creditosSeleccionado while the pointer hovers over it, and puts
 * back the sprite it had at Start when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BotonCreditos : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Sprite creditosSeleccionado;

    private Sprite spriteOriginal;

    private void Start()
    {
        // The sprite on the Image at Start is the one OnPointerExit restores.
        spriteOriginal = GetComponent<UnityEngine.UI.Image>().sprite;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        GetComponent<UnityEngine.UI.Image>().sprite = creditosSeleccionado;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
        GetComponent<UnityEngine.UI.Image>().sprite = spriteOriginal;
    }
}
