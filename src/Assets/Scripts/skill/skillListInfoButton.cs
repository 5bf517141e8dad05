/*
 * List entry that offers a rapid unlock for one skill. Awake applies the colour scheme and fills
 * in the text. SetDetails reads the skill's name, description and gold cost from skillListCtrl,
 * lays out the labels and deactivates the entry once the skill is unlocked. UpdateButton creates
 * the skill icon the first time it runs and then refreshes the details.
 */
using UnityEngine;

public class skillListInfoButton : itemListInfoButton
{
    public skillBaseClass.skillTypes skillType;

    void Awake()
    {
        transform.GetComponent<UIListItem>().SetColor(new Color(108f / 255f, 0f / 255f, 149f / 255f));

        skillNameTxt.SetColor(Color.white);
        skillDetailsTxt.SetColor(new Color(182f / 151f, 28f / 255f, 196f / 255f));
        itemGoldCostTxt.SetColor(new Color(182f / 151f, 28f / 255f, 196f / 255f));
        SetDetails();
    }

    public override void SetDetails()
    {
        skillBaseClass obj = skillListCtrl.getSkillDetails(skillType);
        // Index 0 of the skill's name and description arrays is the one used for display.
        Name = obj.skilldetails.skillName[0];
        Description = obj.skilldetails.description[0];
        GoldCost = obj.getGoldCost();

        skillNameTxt.Text = obj.skilldetails.skillName[0] + " - SKILL RAPID UNLOCK";
        skillDetailsTxt.Text = obj.skilldetails.description[0];
        itemGoldCostTxt.Text = GoldCost.ToString();
		// Puts the gold icon to the left of the cost text, offset by the text's rendered width
		// plus 7 units. For example, a cost text 30 units wide puts the icon 37 units left of the
		// text.
		itemGoldIcon.transform.position = itemGoldCostTxt.transform.position - Vector3.right * (itemGoldCostTxt.TotalWidth + 7f);

        padlockImage.Hide(true);

        skillNameTxt.transform.localPosition = new Vector3(-104f, 8f, -2f);
        skillDetailsTxt.transform.localPosition = new Vector3(-104f, 4f, -2f);

        // Deactivating the GameObject removes an already unlocked skill from the list.
        if (obj.checkIsUnlocked())
        {
            transform.gameObject.SetActive(false);
        }
    }

    public override void UpdateButton()
    {
        // The icon is created only once; later calls only refresh the text.
        if (itemIconInstance == null)
        {
            UIButton spriteRef = shopCtrl.collectSkillItemIcon(skillType);
            GameObject itemInstance = (GameObject)Instantiate(spriteRef.gameObject);
            itemIconInstance = itemInstance.transform.GetComponent<UIButton>();
            itemIconInstance.transform.parent = transform;
            // Parents the copy to this entry at a fixed offset to the left.
            itemIconInstance.transform.localPosition = new Vector3(-123f, 0, -2);

            float scaleFactor = 0.5f;
            // Halves the icon's width and height.
            itemIconInstance.SetSize(itemIconInstance.width * scaleFactor, itemIconInstance.height * scaleFactor);
        }

        SetDetails();
    }
}
