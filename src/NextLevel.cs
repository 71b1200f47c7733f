/*
 * Shows a level-complete panel with a victory sound and pauses the game by setting timeScale to 0.
 * It pops the content in from 80% scale and keeps the next button disabled until the pop finishes.
 * Clicking the button runs the caller's callback, restores timeScale to 1 and hides the panel.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NextLevel : MonoBehaviour
{
    static NextLevel instance;
    [SerializeField] GameObject m_Container;
    [SerializeField] Transform m_Content;
    [SerializeField] Button m_NextButton;

    void Awake()
    {
        // Show reads this static instance, so it needs an awakened NextLevel in the scene.
        instance = this;
    }

    public static void Show(UnityEngine.Events.UnityAction callback)
    {
        AudioController.PlaySound("victory", StreamGroup.FX, 1.0f);
        instance.m_NextButton.interactable = false;
        Time.timeScale = 0.0f;
        instance.m_Container.SetActive(true);
        instance.m_Content.localScale = Vector3.one * 0.8f;

        // SetUpdate(true) runs the tween on unscaled time; with timeScale at 0 it would otherwise
        // never finish.
        instance.m_Content.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() => instance.m_NextButton.interactable = true);

        // Clearing first stops repeated Show calls from stacking old callbacks onto the button.
        instance.m_NextButton.onClick.RemoveAllListeners();
        instance.m_NextButton.onClick.AddListener(() =>
        {
            callback();
            Time.timeScale = 1.0f;
            instance.m_Container.SetActive(false);
        });
    }
}
