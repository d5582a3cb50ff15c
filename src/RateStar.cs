/*
 * Hovering a star stores its id as the rating, coloring stars 1 to id with rateColor and the rest
 * up to 5 with initialColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RateStar : MonoBehaviour, IPointerEnterHandler{

	public Color initialColor, rateColor;
	public int id;

	public void OnPointerEnter(PointerEventData eventData){
		GameManager.rateStarCount = id;
		for(int i = 1; i <= id; i++){
			GameObject.Find("Star"+i).GetComponent<Image>().color = rateColor;
		}
		for(int i = id+1; i <= 5; i++){
			GameObject.Find("Star"+i).GetComponent<Image>().color = initialColor;
		}
	}
}
