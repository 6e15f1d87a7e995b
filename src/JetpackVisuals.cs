/*
 * Drives the jetpack's flame light, flame mesh and smoke from the player's AstroController
 * streams. While playing, each positive input-timer value with fuel left grows the light and flame
 * one step; any other value cuts them back. The rocket-boost flag switches the smoke between a
 * dense narrow plume and a light wide puff. A separate game-state subscription resets the effects
 * on TapToFly, shows a full static flame on MainMenu and turns the light off in every other state.
 */
using System;
using UnityEngine;
using UniRx;

public class JetpackVisuals : MonoBehaviour
{
    const float MAX_LIGHT_INTENSITY = 10.0f;
    const float MIN_LIGHT_INTENSITY = 0.0f;
    const float FLAME_CHANGE_VAL = 0.2f;
    const float MAX_FLAME_Z = 1.0f;
    const float MIN_FLAME_Z = 0.1f;
    const float FLAME_Z_CHANGE_VAL = 0.02f;
    const float MAX_MESH_ROT = -47.0f;
    const float MIN_MESH_ROT = -77.0f;
    const float ROT_CHANGE_VAL = 0.4f;

    GameObject player;

    public Light flameLight;
    public GameObject flameMesh;
    public ParticleSystem smokeParticles;
    public GameObject mesh;

    public float lightFadeTime = 1.5f;

    void Start()
    {
        // Requires an object tagged Player that carries an AstroController; the Where filters make
        // both player streams ignore values outside InGamePlaying.
        player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<AstroController>().InputTimer.Where(_ => GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("InGamePlaying")).Subscribe(v =>
        {
            if (v > 0 && player.GetComponent<AstroController>().Fuel.Value > 0)
            {
                if(!smokeParticles.isPlaying)
                {
                    smokeParticles.Play();
                }

                // Intensity rises 0.2 per event, so starting from 0 it takes 50 input events to
                // reach 10.
                if(flameLight.intensity < MAX_LIGHT_INTENSITY)
                {
                    flameLight.intensity += FLAME_CHANGE_VAL;
                }

                flameMesh.SetActive(true);
                // The flame lengthens 0.02 per event, so going from 0.1 to 1.0 takes about 45
                // events.
                if (flameMesh.transform.localScale.z < MAX_FLAME_Z)
                {
                    ChangeFlameMeshZScale(flameMesh.transform.localScale.z + FLAME_Z_CHANGE_VAL);
                }
            }
            else
            {
                if(smokeParticles.isPlaying)
                {
                    smokeParticles.Stop();
                }

                if (flameLight.intensity > MIN_LIGHT_INTENSITY)
                {
                    flameLight.intensity = MIN_LIGHT_INTENSITY;
                }

                // The mesh is hidden only when the flame was longer than the minimum.
                if (flameMesh.transform.localScale.z > MIN_FLAME_Z)
                {
                    ChangeFlameMeshZScale(MIN_FLAME_Z);
                    flameMesh.SetActive(false);
                }
            }
        }).AddTo(this);

        player.GetComponent<AstroController>().IsUsingRocketBoost.Where(_ => GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("InGamePlaying")).
            Subscribe(val =>
            {
                if (val)
                {
                    // Boost: longer-lived smoke at 140 per second from a narrow 2 degree cone with
                    // a wide 1.4 radius.
                    smokeParticles.startLifetime = 0.8f;
                    // The module structs write through to the particle system, but the rate curve
                    // is a copy and must be assigned back.
                    var emission = smokeParticles.emission;
                    var rate = emission.rate;
                    rate.constant = 140;
                    emission.rate = rate;
                    var shape = smokeParticles.shape;
                    shape.angle = 2f;
                    shape.radius = 1.4f;
                }
                else
                {
                    // Normal thrust: short-lived smoke at 60 per second spread over a 17 degree
                    // cone from a near-point source.
                    smokeParticles.startLifetime = 0.3f;
                    var emission = smokeParticles.emission;
                    var rate = emission.rate;
                    rate.constant = 60;
                    emission.rate = rate;
                    var shape = smokeParticles.shape;
                    shape.angle = 17f;
                    shape.radius = 0.01f;
                }
            }).AddTo(this);

        GameStateManager.instance.CurrentGameState.Subscribe(state =>
        {
            if (state == GameStateManager.instance.GetGameStateFromName("TapToFly"))
            {
                flameLight.intensity = MIN_LIGHT_INTENSITY;
                flameMesh.SetActive(false);
                ChangeFlameMeshZScale(MIN_FLAME_Z);
            }
            else if (state == GameStateManager.instance.GetGameStateFromName("MainMenu"))
            {
                // 50 / 15 gives about 3.33, a fixed glow for the menu between the 0 and 10 bounds
                // used in play.
                flameLight.intensity = 50.0f / 15.0f;
                flameMesh.SetActive(true);
                ChangeFlameMeshZScale(MAX_FLAME_Z);
            }
            else
            {
                flameLight.intensity = MIN_LIGHT_INTENSITY;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Sets only z of the local scale; localScale returns a copy, which must be assigned back.
    /// </summary>
    void ChangeFlameMeshZScale(float v)
    {
        var vec = flameMesh.transform.localScale;
        vec.z = v;
        flameMesh.transform.localScale = vec;
    }

    /// <summary>
    /// Writes only the x component of the world Euler angles, keeping y and z.
    /// </summary>
    void ChangeMeshXRot(float v)
    {
        var rot = mesh.transform.eulerAngles;
        rot.x = v;
        mesh.transform.eulerAngles = rot;
    }
}
