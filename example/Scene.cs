// The host's data: the scene that Unity would load, built in code with the game's own classes.
using UnityEngine;

public static class Scene
{
    private static Sprite Art(string name)
    {
        return (Sprite)Resources.Load("img/" + name, typeof(Sprite));
    }

    private static GameObject Make(string name, float x, float y, float z = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    private static Vector3[] Ones(int n)
    {
        var a = new Vector3[n];
        for (int i = 0; i < n; i++) a[i] = Vector3.one;
        return a;
    }

    // The field spans x -3..3 and y -2.8..1.5 around the manager at y -1; the screen shows x ±3.33
    // and y ±5 at the camera's size 5.
    public static void Build()
    {
        PlayerLoop.Reset();
        Make("Main Camera", 0, 0, -10).AddComponent<Camera>().orthographicSize = 5;

        GameObject manager_obj = Make("Manager", 0, 0);
        Manager manager = manager_obj.AddComponent<Manager>();
        manager_obj.AddComponent<AudioSource>().clip = new AudioClip("click", 0.2f);

        SpriteRenderer back = Make("back", 0, 0, 10).AddComponent<SpriteRenderer>();
        back.sprite = Art("back");

        GameObject am_obj = Make("AlpakaManager", 0, -1);
        AlpakaManager am = am_obj.AddComponent<AlpakaManager>();
        am.area_top_l = Make("area_top_l", -3, 1.5f).transform;
        am.area_top_r = Make("area_top_r", 3, 1.5f).transform;
        am.area_bottom = Make("area_bottom", 0, -2.8f).transform;
        am.scale_stay = am.scale_walk = am.scale_attack = am.scale_mix = am.scale_damage = Ones(8);
        am.scale_stay_2 = am.scale_walk_2 = am.scale_attack_2 = am.scale_mix_2 = am.scale_damage_2 = Ones(8);
        am.scale_rare_stay = am.scale_rare_walk = am.scale_rare_attack = am.scale_rare_mix = Ones(4);
        am.scale_down = am.scale_down_2 = Vector3.one;
        for (int i = 0; i < AlpakaManager.FOOD_MAX; i++)
        {
            GameObject food = Make("alpaka", -2.4f + 1.2f * (i % 5), i < 5 ? -2 : 0.5f, 0, am_obj.transform);
            food.AddComponent<Alpaka>().am = am;
            food.AddComponent<SpriteRenderer>();
            food.AddComponent<BoxCollider2D>();
            am.foods[i] = food.GetComponent<Alpaka>();
        }

        GameObject pet = Make("alpaka_main", 0, -0.5f);
        AlpakaMain alpaka = pet.AddComponent<AlpakaMain>();
        pet.AddComponent<SpriteRenderer>();
        alpaka.se = Make("se", 0, -0.5f, 0, pet.transform);
        alpaka.alpaka_se = alpaka.se.AddComponent<SpriteRenderer>();
        alpaka.am = am;
        alpaka.back = back;
        am.alpaka = alpaka;

        GameObject enemy_obj = Make("enemy", 0, 7);
        AlpakaEnemy enemy = enemy_obj.AddComponent<AlpakaEnemy>();
        enemy_obj.AddComponent<SpriteRenderer>();
        enemy_obj.AddComponent<BoxCollider2D>();
        enemy.am = am;
        am.enemy = alpaka.enemy = enemy;

        GameObject another_obj = Make("another", 0, -0.5f);
        AlpakaAnother another = another_obj.AddComponent<AlpakaAnother>();
        another_obj.AddComponent<SpriteRenderer>().enabled = false;
        another.am = am;
        another.target_l = Make("target_l", -6, -0.5f).transform;
        another.target_r = Make("target_r", 6, -0.5f).transform;
        alpaka.another = another;

        for (int i = 0; i < 2; i++)
        {
            GameObject cloud = Make("cloud", -2 + 4 * i, 3.2f + 0.6f * i, 5);
            cloud.AddComponent<Cloud>().am = am;
            cloud.AddComponent<SpriteRenderer>().sprite = Art("cloud");
        }

        GameObject ending_obj = Make("Ending", 0, 0);
        Ending ending = ending_obj.AddComponent<Ending>();
        ending_obj.AddComponent<AudioSource>().clip = new AudioClip("bgm_ending", 0);
        ending.am = am;

        GameObject bgm = Make("bgm", 0, 0);
        bgm.AddComponent<AudioSource>().clip = new AudioClip("bgm_1", 0);

        GameObject game_obj = Make("GameMain", 0, 0);
        GameMain game_main = game_obj.AddComponent<GameMain>();
        game_obj.AddComponent<AudioSource>();
        game_main.alpaka_manager = am;
        game_main.m = manager;
        game_main.clip_attack = new AudioClip("attack", 0.5f);
        game_main.clip_mix = new AudioClip("mix", 1f);
        game_main.bgm = bgm;
        game_main.bgm_2 = new AudioClip("bgm_2", 0);
        game_main.ending = ending;
        game_main.back = back;
        manager.game_main = game_main;
        am.game_main = game_main;

        GameObject book_obj = Make("Book", 0, 0);
        Book book = book_obj.AddComponent<Book>();
        book_obj.AddComponent<FixUI>();
        book.optout = Make("optout", 2.6f, 4.4f, -1, book_obj.transform);
        book.optout.AddComponent<SpriteRenderer>().sprite = Art("optout");
        book.optout.AddComponent<BoxCollider2D>();
        PlayerLoop.RegisterPrefab("prefab/Book", book_obj);
    }
}
