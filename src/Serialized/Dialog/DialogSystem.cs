using System;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Serialized.Dialog
{
    /// <summary>
    /// A conversation of two speakers, a line per press of the talk button.
    /// </summary>
    [Serializable]
    public class DialogSystem
    {
        public string[] lines;
        public GameObject talkPanel;
        public GameObject talkButton;
        public Animator first, second;
        /// <summary>
        /// -1 until a line is shown, so a dialog the talk button opens without InitateDialog
        /// starts at its first line.
        /// </summary>
        int m_Line = -1;

        public void InitateDialog(GameObject panel, GameObject button, Animator firstPerson, Animator secondPerson)
        {
            talkPanel = panel;
            talkButton = button;
            first = firstPerson;
            second = secondPerson;
            m_Line = 0;
            ShowLine();
        }

        /// <summary>
        /// speaker 0 is first, 1 is second. Past the last line the panel hides and the level
        /// manager is told the dialog is over.
        /// </summary>
        public void Dialog(int speaker)
        {
            m_Line++;
            if (m_Line < lines.Length)
            {
                ShowLine();
                (speaker == 0 ? first : second).SetTrigger("talk");
            }
            else
            {
                talkPanel.SetActive(false);
                LevelManager.instance.DialogFinished();
            }
        }

        void ShowLine()
        {
            talkPanel.SetActive(true);
            talkPanel.transform.GetChild(0).gameObject.SetActive(true);
            talkPanel.transform.GetChild(0).GetComponent<Text>().text = lines[m_Line];
        }
    }
}
