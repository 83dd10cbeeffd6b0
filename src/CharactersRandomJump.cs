/*
 * Makes the direct child characters hop at random. Every tenth of a second one child is picked to
 * jump, and each frame every child is stepped through UpdateView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharactersRandomJump : MonoBehaviour
{
    float jumpTime;
    List<CharControl> characters;

    // Start is called before the first frame update
    void Start()
    {
        characters = new List<CharControl>();

        for (int i = 0; i < transform.childCount; i++)
        {
            var c = transform.GetChild(i).GetComponent<CharControl>();
            if (c)
            {
                characters.Add(c);
            }
        }
        foreach (var c in characters)
        {
            c.SetOrder(-1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        jumpTime += Time.deltaTime;
        // When the timer passes 0.1 s, one pick happens. If the chosen character is already
        // mid-jump, that tick passes with no jump and no other character is tried.
        if (jumpTime > 0.1f && characters.Count > 0)
        {
            jumpTime = 0;
            // The int overload of Range excludes the upper bound, so the index stays inside the
            // list.
            var index = UnityEngine.Random.Range(0, characters.Count);
            var cc = characters[index];
            if (!cc.IsJumping)
            {
                cc.Jump(1f, 0.5f, 0, true);
            }
        }
        foreach (var c in characters)
        {
            c.UpdateView(Time.deltaTime);
        }
    }
}
