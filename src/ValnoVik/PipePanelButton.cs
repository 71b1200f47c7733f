/*
 * Shows one pipe's sprite on the Image of its first child and, when pressed, passes that pipe's
 * type to the PipeGrid it was given. Init must run before OnPointerDown, since both references
 * start null.
 */
#pragma warning disable CS0649

using BonusSystem;
using OBTAVEL.Shared;
using OBTAVEL.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoVik
{
    internal sealed class PipePanelButton : MonoBehaviour
    {
        private static PipePanelButton activeButton = null;

        private Pipe        m_CurrentPipe       = null;
        private Image       m_Image             = null;
        private PipeGrid    m_Grid              = null;

        public void Init(Pipe pipe, PipeGrid grid)
        {
            m_CurrentPipe   = pipe;
            m_Grid          = grid;

            m_Image         = transform.GetChild(0).GetComponent<Image>();

            m_Image.sprite  = pipe.sprite;
        }

        public void OnPointerDown()
        {
            m_Grid.CheckSelectedPipe(m_CurrentPipe.type);
        }
    }
}
