using UnityEngine;

/// <summary>
/// Hit effects: each one moves its emitter to the hit position and emits one burst.
/// </summary>
[System.Serializable]
public class GameParticleEmitter:MonoBehaviour
{
    public ParticleEmitter normalEmitter;
    
    public ParticleEmitter perfectEmitter;
    
    public ParticleEmitter missEmitter;
    
    public int particleCount = 20;
    
    /// <summary>
    /// Normal bursts take the primary colour and perfect bursts the secondary one; the miss
    /// emitter keeps its own material colour.
    /// </summary>
    public virtual void AssignColors (Color primary, Color secondary) {
        normalEmitter.renderer.material.SetColor("_Color", primary);
        perfectEmitter.renderer.material.SetColor("_Color", secondary);
    }
    
    public virtual void NormalEffect (Vector3 pos) {
        _burst(normalEmitter, pos);
    }
    
    public virtual void PerfectEffect (Vector3 pos) {
        _burst(perfectEmitter, pos);
    }
    
    public virtual void MissEffect (Vector3 pos) {
        _burst(missEmitter, pos);
    }
    
    private void _burst (ParticleEmitter emitter, Vector3 pos) {
        emitter.transform.position = pos;
        emitter.Emit(particleCount);
    }
}
