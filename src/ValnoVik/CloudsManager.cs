/*
 * Drifts the child clouds to the right and recycles them at the left edge. It also turns the count
 * of clouds over the sun into a colour, a background alpha and an eclipse event. Sun calls
 * SetSunFade with the current count plus or minus one. The count is clamped to 0 through 4 when
 * read and used as an index into m_ColorStates and m_AlphaStates, so both arrays need at least
 * five entries. OnSolarEclipsed gets true only at a count of four and false otherwise, and it is
 * raised on every call.
 */
using UnityEngine;


namespace ValnoVik
{
	
	internal sealed class CloudsManager : MonoBehaviour
	{
		public delegate void SolarEclipseDelegate(bool isEclipsed);

		public static SolarEclipseDelegate OnSolarEclipsed;

		private const int SUN_HIT_COUNT = 4;

		
		[SerializeField] private float m_MinY = 0;
		[SerializeField] private float m_MaxY = 0;
		[SerializeField] private Transform m_RightBorder;

		[SerializeField] private Sun m_Sun;

		private Transform[] m_Clouds;
		private float[] m_CloudsSpeed;
		
		private GlobalColor m_GlobalColor;
		[SerializeField] private Color[] m_ColorStates;
		[SerializeField] private float[] m_AlphaStates;
		[SerializeField] private SpriteRendererAlphaColorObject m_FadeBackground;

		private int m_SunHitCount = 0;
		/// <summary>
		/// The raw value is stored unclamped and clamped on read, so 6 reads as 4 and -1 reads as
		/// 0.
		/// </summary>
		public int sunHitCount 
		{
			get 
			{
				if( m_SunHitCount > SUN_HIT_COUNT ) 
				{
					return SUN_HIT_COUNT;
				}
				else if( m_SunHitCount < 0 ) 
				{
					return 0;
				}

				return this.m_SunHitCount;
			}
		}

		[SerializeField] private Camera selectedCamera;

		private void OnEnable()
		{
			// Unity calls OnEnable after Awake, so m_GlobalColor is already set when the count
			// resets to zero here.
			SetSunFade(0);
		}

		private void Awake()
		{
			m_GlobalColor = GetComponent<GlobalColor>();
			
			// Every direct child counts as a cloud, each with a random speed from 0.3 to 0.8 units
			// per second.
			m_Clouds = new Transform[ transform.childCount ];
			m_CloudsSpeed = new float[ m_Clouds.Length ];

			if (selectedCamera == null)
			{
				selectedCamera = Camera.main;
			}

			for (int i = 0; i < m_Clouds.Length; i++) 
			{
				m_Clouds[i] = transform.GetChild(i).GetComponent<Transform>();
				m_CloudsSpeed[i] = Random.Range(0.3f, 0.8f);
			}

			// Gives the sun a back-reference so its trigger callbacks can report cloud hits.
			m_Sun.Init(this);
		}

		private void Update()
		{
			for (int i = 0; i < m_Clouds.Length; i++) 
			{
				m_Clouds[i].transform.position += Vector3.right * Time.deltaTime * m_CloudsSpeed[i];

				if (m_Clouds[i].transform.position.x >= m_RightBorder.position.x) 
				{
					// A cloud past the right border restarts 3 units left of the screen edge, with
					// a new height, a scale from 0.4 to 1.4 and a new speed.
					m_Clouds[i].transform.position = new Vector3(OBTAVEL.GetScreen.left - 3.0f, Random.Range(m_MinY, m_MaxY), m_Clouds[i].transform.position.z);
					m_Clouds[i].transform.localScale = Vector3.one * Random.Range(0.4f, 1.4f);
					m_CloudsSpeed[i] = Random.Range(0.3f, 0.8f);
				}
			}

		}

		public void SetSunFade(int value)
		{
			m_SunHitCount = value;

			int index = sunHitCount;
			// The clamped index keeps an over-count from reading past the state arrays.
			m_GlobalColor.SetColor(m_ColorStates[index]);
			m_FadeBackground.SetAlpha(m_AlphaStates[index]);

			if (sunHitCount == SUN_HIT_COUNT)
			{
				if( OnSolarEclipsed != null ) 
				{
					OnSolarEclipsed(true);
				}
			}
			else
			{
				if( OnSolarEclipsed != null ) 
				{
					OnSolarEclipsed(false);
				}
			}
		}
	}

}
