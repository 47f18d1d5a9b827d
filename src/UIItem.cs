/*
 * Shop entry for one car model. Turning its toggle on raises onSelected. Refresh creates a new
 * model when the id differs from the shown one, destroys the old model and places the new one
 * under the item parent. It then sets the owned and equipped markers and the cost text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour {

	[SerializeField] Transform m_itemParent;
	[SerializeField] Text m_costText;
	[SerializeField] Image m_ownedMarker;
	[SerializeField] Image m_equippedMarker;
	[SerializeField] Toggle m_toggle;

	[SerializeField] Color m_moneyEnoughColor;
	[SerializeField] Color m_moneyNotEnoughColor;

	public System.Action onSelected;

	public CarModel item; // item instance

	void Awake(){
		m_toggle.onValueChanged.AddListener ((value)=>{
			if( value && onSelected != null){
				onSelected();
			}
		});
	}

	public void Refresh(string id, bool owned, bool equipped, bool moneyEnough){
		var item = this.item;

		// If creating the model fails, it returns early and the current model and markers stay as
		// they were.
		if (this.item == null || this.item.id != id) {
			item = CarModel.Create (id);
			if (item == null)
				return;

			if( this.item != null)
				Destroy(this.item.gameObject);
		}

		if (item == null)
			return;

		m_costText.color = moneyEnough ? m_moneyEnoughColor : m_moneyNotEnoughColor;
		// Cost is hidden once owned; its colour shows whether the money is enough.
		m_costText.enabled = !owned;
		m_ownedMarker.enabled = owned;
		m_equippedMarker.enabled = equipped;
		item.tsm.SetParentAndResetTransform (m_itemParent);
		
		this.item = item;
		// C0 formats as currency in the current culture with no decimals.
		m_costText.text = string.Format("{0:C0}", item.cost);
	}
}
