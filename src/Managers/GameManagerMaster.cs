using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Managers
{
    /// <summary>
    /// Owns the level's HUD: the talk panel, the instruction and start texts, the start pop-up and
    /// the fail panel.
    /// </summary>
    public class GameManagerMaster : MonoBehaviour
    {
        [HideInInspector]
        public static GameManagerMaster instance;
        [Header("UI")]
        public GameObject m_TalkPanel;
        public Text m_InstructionText;
        public Text m_StartInfoText;
        public GameObject m_StartPopUp;
        public GameObject m_FailPanel;
        public GameObject m_CutSceneCamera;
        [HideInInspector]
        public bool isfailed;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// isfailed stays set while the clock is out, so the fail panel being shown marks the
        /// failure as already counted.
        /// </summary>
        void Update()
        {
            if (isfailed && !m_FailPanel.activeSelf)
            {
                m_FailPanel.SetActive(true);
                LevelState.increasefailCounter();
            }
        }

        public void setInstructions(string instruct)
        {
            m_InstructionText.text = instruct;
        }

        public void setStartInfo(string info)
        {
            m_StartInfoText.text = info;
        }

        public void ShowStartPopUp()
        {
            m_StartPopUp.SetActive(true);
        }

        public void PauseCamMovement()
        {
            m_CutSceneCamera.SetActive(false);
        }
    }
}
