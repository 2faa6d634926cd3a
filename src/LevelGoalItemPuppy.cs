/*
 * Goal collectible whose active state StartTurn saves and Rewind restores, after Spawn registers
 * it as rewindable. A Character touching it scores one goal item and hides it, while bullets,
 * flame and explosions hide it with a destroy effect.
 */
using UnityEngine;

public class LevelGoalItemPuppy : LevelGoalItem, IRewindable
{
	public Transform glow;
	protected bool _activeLastTurn;
	
	//IRewindable
	public bool destroyed { get { return false; } }
	
	public override void Spawn( LevelManager m )
	{
		base.Spawn( m );
		
		m.AddRewindable( this );
		
		// Loops the glow animation without end, each cycle lasting 6 seconds.
		GoKitLite.instance.customAction( glow, 6.0f, DoGlowAnimation ).setLoopType( GoKitLite.LoopType.loop, -1 );
	}

	public void StartTurn()
	{
		_activeLastTurn = gameObject.activeSelf;
	}
	
	public void Rewind()
	{
		gameObject.SetActive( _activeLastTurn );
	}
	
	public void OnTriggerEnter(Collider c)
	{
		Character character = c.GetComponent<Character>();
		if ( character == null )
			return;
		
		_manager.hud.points.CollectGoalItem( this, 1);
		
		gameObject.SetActive( false );
	}
	
	public void Hit( BulletHitInfo info )
	{
		gameObject.SetActive( false );
		
		HamburgerDestroyEffect.CreateEffect( transform.position );
	}
	
	public void Flame()
	{
		gameObject.SetActive( false );
		
		HamburgerDestroyEffect.CreateEffect( transform.position );
	}
	
	public void Explode()
	{
		gameObject.SetActive( false );
		
		HamburgerDestroyEffect.CreateEffect( transform.position );
	}
	
	protected void DoGlowAnimation( Transform tran, float t )
	{
		if ( tran == null )
			return;
		
		tran.eulerAngles = new Vector3( 0.0f, 0.0f, Mathf.Lerp( 0.0f, 360.0f, t ) );
		
		// Folds t into a 0-to-1-to-0 pulse, so t=0.75 gives 0.5 and a scale of 0.75.
		if ( t < 0.5f )
			t *= 2.0f;
		else
			t = (1.0f - t) * 2.0f;
		
		tran.localScale = Vector3.Lerp( new Vector3( 0.5f, 0.5f, 0.5f ), Vector3.one, t );
	}
}
