/*
 * Collects a coin in one of two ways: when the player touches it, or, while the magnet flag is on,
 * when a magnet-tagged collider overlaps it. Collection adds to the shared coin counters and plays
 * a coin sound with a stepped pitch. It then spawns a pooled flare and flies the coin toward the
 * top-left of the screen before parking it far away. The toggle field stops the magnet path from
 * collecting the same coin again until the fly-away finishes.
 */
using System.Collections;
using UnityEngine;

public class CoinHit : MonoBehaviour
{
    public Transform coinParticlePrefab;
    private bool toggle = false;
    private Transform target;

    private void OnTriggerEnter(Collider other)
    {

        // Direct touches are ignored while the magnet is on, which leaves collection to
        // OnTriggerStay.
        if (GBL.GAME_OVER || GBL.IS_MAGNET_ON)
            return;

        if (other.CompareTag("Player"))
        {
            StartCoroutine(ParticleEffect());
            StartCoroutine(CoinFly());
            PlayAudio();
            CoinValueIncrement();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!GBL.IS_MAGNET_ON)
            return;

        if (!GBL.GAME_OVER && !toggle && other.CompareTag("Magnet"))
        {
            PlayAudio();
            CoinValueIncrement();
            target = other.transform;
            StartCoroutine(CoinMagnet());
            toggle = true;
        }
    }

    void CoinValueIncrement()
    {
        // Each pickup adds 2×multiplier to both counters, and double coins adds it again. With a
        // multiplier of 3 and double coins on, each counter gains 12.
        GBL.COINS += 2 * GBL.SCORE_MULTIPLIER;
        if (GBL.IS_DOUBLECOINS_ON)
            GBL.COINS += 2 * GBL.SCORE_MULTIPLIER;
        GBL.COINS_VALUE += 2 * GBL.SCORE_MULTIPLIER;
        if (GBL.IS_DOUBLECOINS_ON)
            GBL.COINS_VALUE += 2 * GBL.SCORE_MULTIPLIER;
    }

    IEnumerator ParticleEffect()
    {
            Transform particle = PoolManager.Pools["Particle"].Spawn(PoolManager.Pools["Particle"].prefabs["CoinFlareParticalSystem"], this.transform.position + Vector3.forward * 2f, this.transform.rotation);
            particle.particleSystem.Play();
             yield return new WaitForSeconds(0.5f);
            particle.particleSystem.Stop();
             PoolManager.Pools["Particle"].Despawn(particle);
    }

    void PlayAudio()
    {
        // A pickup within 0.2 s of the last counted one drops the pitch to -1 without renewing the
        // window. A later pickup opens a new window and raises the pitch by 0.5, wrapping to -1
        // once it passes 6; from -1 that wrap comes on the 15th step, at 6.5.
        if(GBL.COIN_COLLECT_TIME > Time.time)
        {
            GBL.COIN_COLLECT_PITCH = -1.0f;
        }
        else
        {
            GBL.COIN_COLLECT_TIME = Time.time + 0.2f;
            GBL.COIN_COLLECT_PITCH += 0.5f;
            if (GBL.COIN_COLLECT_PITCH > 6.0f)
                GBL.COIN_COLLECT_PITCH = -1.0f;
        }

        AudioController.GetAudioItem("Coin").subItems[0].PitchShift = GBL.COIN_COLLECT_PITCH;

        AudioController.Play("Coin",0.5f);
    }

    IEnumerator CoinMagnet()
    {
        GBL.MAGNET_COIN++;
        float i = 0;
        float rate = 2f;

        // Adds 2×deltaTime per frame and breaks once past 0.6, about 18 to 19 frames at 60 fps.
        // Each frame lerps from the coin's current position, so it closes in faster than linearly.
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, target.position, i);
            if (i > 0.6f)
                break;
            yield return 0;
        }
        StartCoroutine(ParticleEffect());
        StartCoroutine(CoinFly());
    }

    IEnumerator CoinFly()
    {
        float i = 0;
        float rate = 0.5f;
        // This is the screen's top-left corner, 50 units in front of the main camera.
        Vector3 dir = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Camera.mainCamera.pixelHeight, 50f));

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, dir, i);
            yield return 0;
        }
        // The coin is parked far away instead of being disabled, and toggle is cleared so the
        // magnet can collect it again.
        transform.position = new Vector3(-10000f, -10000f, -10000f);
        toggle = false;
    }
}
