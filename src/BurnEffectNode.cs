/*
 * Plays a burn on activation: the frame swaps to the burned mesh and material while a wood shader
 * value rises, and the object then moves to destroyedLayer. Awake caches the default mesh,
 * material and layer so that Rewind can undo a burn begun this turn.
 */
using System.Collections;
using UnityEngine;

public class BurnEffectNode : ConstructNode 
{
  public MeshFilter frameFilter;

  public MeshRenderer frameRenderer;
  
  public Mesh frameMesh;
  
  public Mesh burnedFrameMesh;

  public Material burnedFrameMaterial;

  public MeshRenderer woodRenderer;

  public float duration;

  public int destroyedLayer;

  protected Mesh _defaultMesh;

  protected Material _defaultMaterial;

  protected int _defaultLayer;

  protected bool _burned;

  protected bool _burnedLastTurn;

  protected override void Awake ()
  {
    base.Awake();

    _defaultMesh = frameFilter.sharedMesh;
    _defaultMaterial = frameRenderer.sharedMaterial;
    _defaultLayer = gameObject.layer;
  }

  /// <summary>
  /// Replaces the base snapshot, so only the burn flag is recorded.
  /// </summary>
  public override void StartTurn ()
  {
    _burnedLastTurn = _burned;
  }

  public override void Rewind ()
  {
    // Burn only ever sets _burned to true, so this passes only when the burn started during the
    // current turn.
    if (_burned == _burnedLastTurn)
    {
      return;
    }

    _burned = _burnedLastTurn;

    StopAllCoroutines();

    frameFilter.sharedMesh = _defaultMesh;
    frameRenderer.sharedMaterial = _defaultMaterial;
    gameObject.layer = _defaultLayer;
    woodRenderer.gameObject.SetActive(false);
  }

  protected override void OnActivated ()
  {
    StartCoroutine(Burn());
    base.OnActivated ();
  }

  protected IEnumerator Burn()
  {
    _burned = true;

    frameFilter.sharedMesh = frameMesh;

    woodRenderer.gameObject.SetActive(true);

    // Renderer.material gives this renderer its own material instance, so the burn value does not
    // reach other renderers that share the material.
    Material m = woodRenderer.material;
    bool meshSwapped = false;

    float t = 0;
    while (t < this.duration)
    {
      t += Time.deltaTime;
      float p = t / this.duration;

      m.SetFloat("_BurnValue", p);

      // With duration 2 the swap happens once t passes 0.5 s. A duration of 0 or less skips the
      // loop and goes straight to the layer change.
      if (!meshSwapped && p > .25f)
      {
        frameFilter.sharedMesh = burnedFrameMesh;
        frameRenderer.sharedMaterial = burnedFrameMaterial;
        meshSwapped = true;
      }

      yield return null;
    }

    gameObject.layer = this.destroyedLayer;
  }
}
