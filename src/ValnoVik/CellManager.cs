/*
 * Keeps a rolling strip of level cells. Start places the first cell at x 0 and then random
 * inactive prefabs, each m_StepWidth right of the last one placed. DisableCell parks a cell under
 * the objects container, clears its spawned objects and raises the next-cell event. That event
 * adds one to GameController.distance and may fire the special spawner. Every static member goes
 * through the instance set in Awake, so none may be used before that Awake runs.
 */
using UnityEngine;


namespace ValnoVik
{
	
	internal sealed class CellManager : MonoBehaviour
	{
		public delegate void CellDelegate();
		
		private static CellManager instance;

		
		/// <summary>
		/// Reference to the cells parent
		/// </summary>
		[SerializeField] private Transform m_CellsObjectsContainer;
		
		/// <summary>
		/// Reference to the cells objects container
		/// </summary>
		[SerializeField] private Transform m_CellsContainer;
		
		/// <summary>
		/// Width of cell steps
		/// </summary>
		[SerializeField] private float m_StepWidth = 0;

		/// <summary>
		/// Cell for first translate
		/// </summary>
		[SerializeField] private Cell m_FirstCell;
		
		/// <summary>
		/// All cells
		/// </summary>
		[SerializeField] private Cell[] m_CellsPrefab;
		
		[Header("Special spawner")]
		[SerializeField] private CellSpawner m_SpecialSpawner;
		[SerializeField] [Range(0.0f, 1.0f)] private float m_SpecialChance;
		[SerializeField] private int m_SpecialMinimumDistance;
		

		/// <summary>
		/// Last cell translate
		/// </summary>
		private Cell m_LastCell;


		private event CellDelegate m_OnNextCell;
		public static event CellDelegate onNextCell {
			// Handlers attach to the scene instance's private event, which DisableCell raises.
			add { instance.m_OnNextCell += value; }
			remove { instance.m_OnNextCell -= value; }
		}


		private void Awake()
		{
			instance = this;
		}
		
		private void Start() 
		{
			EnalbeCell(m_FirstCell);
			// Passing 2 runs the loop once, so Start enables one random cell after the first.
			EnableRandomCell(2);
			// Subscribed after the first cells are placed, so only cells disabled later raise
			// distance.
			m_OnNextCell += OnNextCell;
		}

		private void OnNextCell()
		{
			++GameController.distance;
			
			// A special spawn needs an assigned spawner, enough distance and a passing roll; with
			// chance 0.1, about one in ten qualifying cells spawns one.
			if( m_SpecialSpawner != null && GameController.distance >= m_SpecialMinimumDistance && m_SpecialChance >= Random.Range(0.0f, 1.0f) )
			{
				m_SpecialSpawner.Spawn();
			}
		}

		private void EnalbeCell(Cell cell)
		{
			// The first placed cell goes to x 0; with a step width of 20, later ones go to 20, 40
			// and so on.
			cell.transform.position = new Vector3(m_LastCell == null ? 0 : m_LastCell.transform.position.x + m_StepWidth, 0, 0);
			cell.transform.SetParent(m_CellsContainer);
			cell.gameObject.SetActive(true);
			cell.Init();

			m_LastCell = cell;
		}

		public static void EnableRandomCell()
		{
			Cell cell = null;

			// Keeps drawing random prefabs until it finds an inactive one, so at least one prefab
			// must be inactive.
			while (true)
			{
				cell = instance.m_CellsPrefab[Random.Range(0, instance.m_CellsPrefab.Length)];
				if (cell.gameObject.activeInHierarchy == false)
				{
					instance.EnalbeCell(cell);
					break;
				}
			}
		}

		public static void EnableRandomCell(int amount)
		{
			// An amount equal to or above the prefab count enables nothing; a smaller amount
			// enables amount minus one cells.
			if (amount >= instance.m_CellsPrefab.Length)
			{
				return;
			}

			for (int i = 1; i < amount; i++)
			{
				EnableRandomCell();
			}
		}
		
		public static void DisableCell(Cell cell)
		{
			cell.transform.SetParent(instance.m_CellsObjectsContainer);
			cell.gameObject.SetActive(false);
			cell.DisableCell();

			if( instance.m_OnNextCell != null ) 
			{
				instance.m_OnNextCell();
			}
		}
	}
}
