/*
 * Tints sprites, UI images and Spine skeletons with the shared GlobalColor. ColorObject subscribes
 * to GlobalColor.OnColorChanged while enabled and applies currentColor at once on enable.
 * Subclasses route colorObject to their renderer, which they fetch in Awake.
 * SpriteRendererAlphaColorObject fades a black sprite's alpha on its own instead.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ValnoVik
{
    internal abstract class ColorObject : MonoBehaviour, IColor
    {
        public virtual Color colorObject { get; set; }

        private void OnEnable()
        {
            GlobalColor.OnColorChanged += SetColor;
            // Applying the current color on enable means an object enabled after a change still
            // matches; Awake runs first, so subclass renderers are already set.
            colorObject = GlobalColor.currentColor;
        }

        private void OnDisable()
        {
            GlobalColor.OnColorChanged -= SetColor;
        }

        public void SetColor(Color color)
        {
            colorObject = color;
        }
    }

    [RequireComponent(typeof(Image))]
    sealed class ImageColorObject : ColorObject
    {
        Image m_Image;

        public override Color colorObject
        {
            get { return m_Image.color; }
            set { m_Image.color = value; }
        }

        private void Awake()
        {
            m_Image = GetComponent<Image>();
        }
    }


    [RequireComponent(typeof(SpriteRenderer))]
    sealed class SpriteRendererColorObject : ColorObject
    {
        SpriteRenderer m_SpriteRenderer;

        public override Color colorObject
        {
            get { return m_SpriteRenderer.color; }
            set { m_SpriteRenderer.color = value; }
        }

        private void Awake()
        {
            m_SpriteRenderer = GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Starts fully transparent and eases toward black at the alpha given to SetAlpha.
    /// </summary>
    sealed class SpriteRendererAlphaColorObject : MonoBehaviour
    {
        SpriteRenderer m_SpriteRenderer;
        Color m_TargetColor = Color.clear;

        private void Awake()
        {
            m_SpriteRenderer = GetComponent<SpriteRenderer>();
            m_SpriteRenderer.color = Color.clear;
        }

        public void SetAlpha(float alpha)
        {
            m_TargetColor = new Color(0f, 0f, 0f, alpha);
        }

        void FixedUpdate()
        {
            if (m_SpriteRenderer.color != m_TargetColor)
            {
                // Each fixed step moves the color a deltaTime fraction of the remaining gap; with
                // a 0.02 step and target alpha 1, alpha goes 0 → 0.02 → 0.0396.
                m_SpriteRenderer.color = Color.LerpUnclamped(m_SpriteRenderer.color, m_TargetColor, Time.deltaTime);
            }
        }
    }


    [RequireComponent(typeof(Spine.Unity.SkeletonAnimation))]
    sealed class SkeletonAnimationColorObject : ColorObject
    {
        Spine.Unity.SkeletonAnimation m_SkeletonAnimation;

        public override Color colorObject
        {
            get { return m_SkeletonAnimation.skeleton.GetColor(); }
            set { m_SkeletonAnimation.skeleton.SetColor(value); }
        }

        private void Awake()
        {
            m_SkeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
            // The skeleton is initialized here so it exists when OnEnable sets the color through
            // it.
            m_SkeletonAnimation.Initialize(true);
        }
    }
}
