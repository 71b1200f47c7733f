namespace ValnoVik
{

	internal sealed class ColliderLava : ColliderDamage
	{
		/// <summary>
		/// This count is shared by all lava pieces, so touching several adjacent pieces counts as
		/// one contact. Only the first entry does immediate damage.
		/// </summary>
		private static int m_CollidersCount;

		/// <summary>
		/// The one piece whose timer runs while the player stands on lava, so adjacent pieces do
		/// not each deal repeat damage.
		/// </summary>
		private static ColliderLava m_StayCollider;
		
        
		protected override void OnPlayerEnter(Player player)
		{
			if (m_CollidersCount == 0)
			{
				base.OnPlayerEnter(player);
			}
			
			++m_CollidersCount;
		}

		protected override void OnPlayerStay()
		{
			if (m_StayCollider == null)
			{
				m_StayCollider = this;
			}
			if (m_StayCollider == this)
			{
				base.OnPlayerStay();
			}
		}

		protected override void OnPlayerExit()
		{
			if (m_StayCollider == this)
			{
				m_StayCollider = null;
			}
			// The shared player reference is released only once the player has left every lava
			// piece.
			--m_CollidersCount;
			if (m_CollidersCount == 0)
			{
				base.OnPlayerExit();
			}
		}
	}

}
