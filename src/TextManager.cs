/*
 * Persistent singleton holding the game's texts, parsed from the GameText resource in Awake unless
 * already assigned in the inspector. Texts are looked up by clue name or by instruction or dialog
 * ID. Each lookup scans its list in order and returns the first match, or an empty string or null
 * when nothing matches. Clue and instruction texts are cleaned of escaped markers before they are
 * returned.
 */
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour {


    public static TextManager s_instance;
    public TextLoader m_gameTexts;
	private string m_fileName = "GameText";


    void Awake()
    {
        // A duplicate returns before loading, so only the kept instance parses the text.
        if (s_instance == null || s_instance == this)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
            return;
        }


        if (m_gameTexts == null)
        {
            LoadText();
        }
    }

    public void LoadText()
    {
        TextAsset file = Resources.Load(m_fileName) as TextAsset;
        if (file != null)
        {
            m_gameTexts = TextLoader.LoadFromText(file.text);
            if (m_gameTexts != null)
                Debug.Log(m_gameTexts.toString());
            else
                Debug.Log("Erreur au chargement du texte");

        }
        else
        {
            Debug.Log("Erreur au chargement du xml");
        }

    }

    //Regarde si le nom envoyé existe dans les textes du xml
    public string GetClueDescription(string nameClue)
    {

        for (int i = 0; i < m_gameTexts.ClueItems.Count; i++)
        {
            if (m_gameTexts.ClueItems[i].Name == nameClue)
            {
                return CleanString(m_gameTexts.ClueItems[i].Text);
            }
        }

        return string.Empty;
    }

    public string GetInstructionByID(string id)
    {
        for (int i = 0; i < m_gameTexts.Instructions.Count; i++)
        {
            if (m_gameTexts.Instructions[i].ID == id)
            {
                return CleanString(m_gameTexts.Instructions[i].Text);
            }
        }

        return string.Empty;
    }

    public Dialog GetDialogByID(string id)
    {
        for (int i = 0; i < m_gameTexts.Dialogs.Count; i++)
        {
            if (m_gameTexts.Dialogs[i].ID == id)
            {
                return m_gameTexts.Dialogs[i];
            }
        }
        return null;
    }

    private string CleanString(string text)
    {
        // Turns literal backslash-n sequences into real line breaks and removes runs of seven
        // spaces and space-backslash-t sequences.
        return text.Replace("\\n", "\n").Replace("       ", string.Empty).Replace(" \\t", string.Empty);
    }

}
