/*
 * Pairs a GameObject with the GPUSkinningPlayer that animates it, plus an active flag the manager
 * reads to decide which entities to update and which to reuse.
 */
using UnityEngine;

public class GPUAnimationEntity
{
    public GameObject game_object;
    public GPUSkinningPlayer player;
    public bool active;

    public GPUAnimationEntity() : base()
    {
        active = true;
    }

    public void Update(float delta)
    {
        player.Update(delta);
    }

    public void Play(string clipName)
    {
        player.Play(clipName);
    }

    public void Idle()
    {
        player.Play("FBX-idle");
    }

    public void Run()
    {
        player.Play("Run");
    }

    public void Throw()
    {
        player.Play("touzhi3");
    }

    /// <summary>
    /// Stops the player and destroys the GameObject, nulling the reference so a repeated call skips
    /// it; the player reference is kept.
    /// </summary>
    public void Destroy()
    {
        if (player != null)
            player.Stop();
        if (game_object != null)
        {
            GameObject.Destroy(game_object);
            game_object = null;
        }
    }
}
