/*
 * Fills one ranking row. It loads the portrait "Textures/CharactersInterface/<name>_3" from
 * Resources, sets the name colour and the time text, and replaces the name with its localized text
 * and font when available.
 */
using UnityEngine;

public class RankingUser : MonoBehaviour
{
    [SerializeField]
    private Renderer character;
    [SerializeField]
    private TextMesh characterName;
    [SerializeField]
    private TextMesh pointsText;

    private const string DATAPATH = "Textures/CharactersInterface/";

    public void Configue(string charName, Color nameColor, string points)
    {
        this.character.material.mainTexture = Resources.Load(DATAPATH + charName + "_3", typeof(Texture)) as Texture;
        this.characterName.color = nameColor;
        this.pointsText.text = points;
        // The lookup key is the name with spaces removed, so "Ab Cd" looks up "AbCd"; with no
        // entry, the raw name is shown in the current font.
        LocationText locText = LocalizationManager.GetText(charName.Replace(" ", string.Empty));
        if (locText == null)
        {
            this.characterName.text = charName;
        }
        else
        {
            this.characterName.text = locText.text;

            if (!string.IsNullOrEmpty(locText.font))
            {
                Font f = FontStore.GetFont(locText.font);

                // The font and its material are changed only when FontStore returns a font.
                if (f != null)
                {
                    characterName.font = f;
                    characterName.renderer.material = f.material;
                }
            }
        }
    }
}
