/*
 * While the effect runs, Update copies the body sprite into a new parentless GameObject every
 * spawnInterval seconds and tracks it in two parallel lists, one for renderers and one for
 * remaining life. Every frame, whether or not the effect runs, each ghost's life drops and its
 * alpha scales with the life left. Ghosts that already exist therefore keep fading out after
 * StopGhostFx.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Afterimages of the fighter's sprite while it runs fast: one each spawnInterval, fading out over
/// lifeTime.
/// </summary>
public class GhostEffect : MonoBehaviour
{
    [SerializeField] private SpriteRenderer bodyRenderer;
    [SerializeField] private float spawnInterval = 0.05f;
    [SerializeField] private float lifeTime = 0.3f;

    private bool _isRunning;
    private Color _color;
    private float _spawnTimer;
    private readonly List<SpriteRenderer> _ghosts = new List<SpriteRenderer>();
    private readonly List<float> _ghostTimes = new List<float>();

    public void RunGhostFx(Color color)
    {
        _isRunning = true;
        _color = color;
        // A zero timer makes the first ghost appear on the next Update.
        _spawnTimer = 0;
    }

    public void StopGhostFx()
    {
        _isRunning = false;
    }

    public void SetSprSortingOrder(int order)
    {
        bodyRenderer.sortingOrder = order;
    }

    void Update()
    {
        if (_isRunning)
        {
            _spawnTimer -= Time.deltaTime;
            if (_spawnTimer <= 0)
            {
                _spawnTimer = spawnInterval;
                SpriteRenderer ghost = new GameObject("Ghost").AddComponent<SpriteRenderer>();
                ghost.sprite = bodyRenderer.sprite;
                ghost.color = _color;
                // One order below the body, so the ghost draws behind it.
                ghost.sortingOrder = bodyRenderer.sortingOrder - 1;
                ghost.transform.position = bodyRenderer.transform.position;
                // The ghost has no parent, so the body's world scale, including any flip, is
                // copied onto it.
                ghost.transform.localScale = bodyRenderer.transform.lossyScale;
                _ghosts.Add(ghost);
                _ghostTimes.Add(lifeTime);
            }
        }

        // Iterating backwards lets RemoveAt drop entries without skipping any. Both lists are
        // removed at the same index so they stay aligned.
        for (int i = _ghosts.Count - 1; i >= 0; i--)
        {
            _ghostTimes[i] -= Time.deltaTime;
            if (_ghostTimes[i] <= 0)
            {
                Destroy(_ghosts[i].gameObject);
                _ghosts.RemoveAt(i);
                _ghostTimes.RemoveAt(i);
            }
            else
            {
                Color c = _ghosts[i].color;
                // Alpha fades linearly. With lifeTime 0.3 and color alpha 0.8, a ghost with 0.15
                // left has alpha 0.8 × 0.15 / 0.3 = 0.4.
                c.a = _color.a * _ghostTimes[i] / lifeTime;
                _ghosts[i].color = c;
            }
        }
    }
}
