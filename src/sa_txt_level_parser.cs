/*
 * Builds a level from a text asset in which each line is one command with arguments separated by
 * single spaces. parse_level makes a GameObject carrying an s_level and clears the bob animation
 * on current_mat. parse then finds the "newlevel <id>" header and hands each later line to
 * process_txt_line until the next header or the end of the text. Commands set level fields, add
 * motion components to the level object, call bn_engine, or change the most recently created
 * creature. Jewel scale, type count and color count also persist as defaults that later creatures
 * receive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class does not derive from MonoBehaviour, so Unity will not call the empty Start below. txt
/// must be assigned before parse_level, and set_current_mat must be called before it if the
/// material commands should have any effect.
/// </summary>
public class sa_txt_level_parser
{
    public TextAsset txt;
    /// <summary>
    /// Gates the per-command logs, which also require a debug build.
    /// </summary>
    bool debug_parse_log = false;
    /// <summary>
    /// Kept across parse_level calls. It is given to each new creature when non-null, and it is the
    /// target of the bob and creature_tex commands.
    /// </summary>
    Material current_mat;

    /// <summary>
    /// Set by the next "newlevel" header or by a failed header search. parse stops reading lines
    /// once it is true.
    /// </summary>
    bool level_parsing_done = false;
    s_level current_level = null;
    int current_creature = 0;
    /// <summary>
    /// These defaults are copied into each new creature. They are never reset here, so values set
    /// by jewel_scale, type_count or color_count carry into later creatures and into later levels
    /// parsed by the same instance.
    /// </summary>
    float current_jewel_scale = 2.74f;
    int current_jewel_type_count = 3;
    int current_jewel_color_count = 5;

    void Start()
    {
    }

    public void set_current_mat(Material m)
    {
        current_mat = m;
    }

    public s_level parse_level(int lvl_id)
    {
        // The level object and its creatures list must exist before parsing, since every command
        // writes into current_level and new_creature adds to the list.
        GameObject g = new GameObject();
        g.AddComponent<s_level>();
        g.name = "current level " + lvl_id;
        current_level = g.GetComponent<s_level>();
        current_level.creatures = new List<creature>();
        // Clears bob so that a mat_anim command from a previously parsed level does not stay on
        // the shared material.
        set_material_default_non_anim();
        return parse(txt, lvl_id);
    }

    /// <summary>
    /// This reuses current_level rather than creating one, so parse_level, or something else that
    /// sets current_level, has to run first.
    /// </summary>
    public s_level parse(TextAsset txtAsset, int level_id) //parse obj, get data
    {
        level_parsing_done = false;
        Debug.Log("### parsing level text ###");

        // Splitting on newline only leaves any carriage return at the end of a line's last token;
        // the Trim calls in process_txt_line remove it.
        string[] s_array = txtAsset.text.Split("\n"[0]);
        // Parsing starts after the header line. When the id is missing the search returns -1,
        // giving 0 here, but it has also set level_parsing_done, so the loop is skipped and the
        // empty new level is returned.
        int start_line = find_level_define_start_line(level_id, s_array) + 1;

        if (!level_parsing_done)
            for (int i = start_line; i < s_array.Length; i++) //run through the text
            {
                string[] data = s_array[i].Split(" "[0]);//this is a line of text, a bunch of words

                process_txt_line(data);

                // The next level's header sets the flag, ending this level. The last level in the
                // file instead ends at the end of the text and reaches the return below.
                if (level_parsing_done)
                {
                    Debug.Log("### finished parsing level text ### new level is: " + current_level); //get current gameobject
                    return current_level;
                }
            }

        Debug.Log("### finished parsing level text ### new level is: " + current_level); //get current gameobject
        return current_level;
    }

    public bool does_level_exist(int id)
    {
        string[] s_array = txt.text.Split("\n"[0]);
        // -1 is the not-found result. Calling this also sets level_parsing_done when the id is
        // missing.
        int start_line = find_level_define_start_line(id, s_array);

        if (start_line == -1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the index of the first line whose first word is "newlevel" and whose second word
    /// parses to id. The second word is parsed only on header lines, and a header whose id is not
    /// an integer makes int.Parse throw.
    /// </summary>
    public int find_level_define_start_line(int id, string[] txtLines)
    {
        for (int i = 0; i < txtLines.Length; i++) //run through the text
        {
            string[] data = txtLines[i].Split(" "[0]);//this is a line of text, a bunch of words
            if(data[0].Trim() == "newlevel" && int.Parse(data[1]) == id)
            {
                return i;
            }
        }

        // No header matched. Setting the flag here is what keeps parse from reading any lines.
        level_parsing_done = true;
        return -1;
    }

    public void set_texture_on_mat(Material m, Texture2D t)
    {
        // A null or destroyed material is skipped through Unity's object-to-bool check.
        if(m)
            m.SetTexture("_MatCap_Additive", t);
    }

    public creature getCurrentCreature()
    {
        // Returns the creature added by the latest new_creature. It throws when none exists yet,
        // which is why many commands check Count before calling it.
        return current_level.creatures[current_level.creatures.Count-1];
    }

    public creature create_creature()
    {
        //create new object
        GameObject g = new GameObject();
        g.name = "creature";

        g.AddComponent<creature>();
        // init runs before the parser's defaults are written, so the assignments below take effect
        // after whatever init sets.
        g.GetComponent<creature>().init();

        if(current_mat != null)
            g.GetComponent<creature>().mat = current_mat;

        g.GetComponent<creature>().jewel_scale = current_jewel_scale;
        g.GetComponent<creature>().jewel_color_count = current_jewel_color_count;
        g.GetComponent<creature>().jewel_type_count = current_jewel_type_count;

        // Parented under the level object, so transforms applied to the level carry the creature
        // with them.
        g.transform.parent = current_level.gameObject.transform;

        return g.GetComponent<creature>();
    }

    //--------------
    //parse each command
    public void process_txt_line(string[] line)
    {

        if (line[0].Trim() == "time_bonus")
        {
            current_level.time_bonus = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& time_bonus " + float.Parse(line[1].Trim()));
        }

        // This marks the start of the next level's definition, so parse returns right after this
        // line.
        if (line[0].Trim() == "newlevel")
        {
            level_parsing_done = true;
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level parsing");
        }

        //--------------
        if (line[0].Trim() == "new_creature")
        {

            string spline_name = line[1].Trim();
            // The creature is added to the list before the spline lookup, so getCurrentCreature
            // below returns it.
            current_level.creatures.Add(create_creature());

            Spline s = bn_engine.get_spline_by_name(spline_name);

            // A found spline is moved under the level. If the name is not found, the creature is
            // kept without a source_spline.
            if (s) 
            {
                s.transform.parent = current_level.transform;
                getCurrentCreature().source_spline = s;
            }
            else
            {
                if (Debug.isDebugBuild && debug_parse_log)
                    Debug.Log("** spline not found\t" + spline_name);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& new creature: " + spline_name);
        }

        // shift, size, x, y, z and r call getCurrentCreature without checking Count, so they must
        // come after a new_creature line or they throw.
        if (line[0].Trim() == "shift")
        {
            getCurrentCreature().shift = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& shift: " + float.Parse(line[1].Trim()));

        }

        if (line[0].Trim() == "size")
        {
            getCurrentCreature().size = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& size: " + float.Parse(line[1].Trim()));

        }


        if (line[0].Trim() == "segments")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {

                getCurrentCreature().segment_count = int.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& segments: " + int.Parse(line[1].Trim()));

        }


        if (line[0].Trim() == "jewel_z")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {

                // The jewel_z value must be a whole number, since it goes through int.Parse.
                getCurrentCreature().jewel_z_offset = int.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel_z: " + int.Parse(line[1].Trim()));

        }

        
        //--------------
        if (line[0].Trim() == "per_frame_update")
        {
            //not using this right now, just transform the level itself
        }

        if (line[0].Trim() == "z")
        {
            getCurrentCreature().z_offset = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& z offset");

        }

        if (line[0].Trim() == "x")
        {
            getCurrentCreature().x_offset = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& x offset");

        }

        if (line[0].Trim() == "y")
        {
            getCurrentCreature().y_offset = float.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& y offset");
        }

        // The form is "r <axis> <angle>". An axis other than x, y or z sets nothing, though the
        // log line still prints.
        if (line[0].Trim() == "r")
        {

            if (line[1].Trim() == "x")
                getCurrentCreature().rot_x_offset = float.Parse(line[2].Trim());

            if (line[1].Trim() == "y")
                getCurrentCreature().rot_y_offset = float.Parse(line[2].Trim());

            if (line[1].Trim() == "z")
                getCurrentCreature().rot_z_offset = float.Parse(line[2].Trim());

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& rot offset");

        }


        if (line[0].Trim() == "v")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().v_scale = float.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& v scale");
        }

        if (line[0].Trim() == "u")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().u_scale = float.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& u scale");
        }

        if (line[0].Trim() == "creature_scale")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().creature_scale = float.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& creature_scale");
        }


        // Unlike creature_jewel_scale, this also changes the default for creatures created later.
        // For example, "jewel_scale 3" after the first creature gives it and every later creature
        // 3 until another jewel_scale line.
        if (line[0].Trim() == "jewel_scale")
        {

            float s = float.Parse(line[1].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().jewel_scale = s;
            }

            current_jewel_scale = s;

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel scale: " + s);

        }


        // This changes only the current creature; current_jewel_scale keeps its value for later
        // creatures.
        if (line[0].Trim() == "creature_jewel_scale")
        {

            float jewel_scale = float.Parse(line[1].Trim());
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().jewel_scale = jewel_scale;
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& creature jewel scale: " + jewel_scale);

        }


        if (line[0].Trim() == "creature_mat")
        {
        }

        if (line[0].Trim() == "mat_anim")
        {
            // The three mat_anim variants set bob and bob offset on current_mat to (.33, .6), (1,
            // 1) and (.5, 1). Nothing changes when no material was set.
            set_material_animated();

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& mat animation");
        }
        if (line[0].Trim() == "mat_anim_2")
        {
            set_material_bob(1f, 1f);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& mat animation");
        }
        if (line[0].Trim() == "mat_anim_3")
        {
            set_material_bob(.5f, 1f);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& mat animation");
        }


        //--------------
        if (line[0].Trim() == "bg_color")
        {
        }


        if (line[0].Trim() == "jewel_color")
        {
            // The form is "jewel_color <slot> <color name>". Slots 1 to 3 set an override flag and
            // color on the current creature; any other slot is ignored after the color lookup.
            int id = int.Parse(line[1].Trim());
            jewel_color c = jewel_placer.get_jewel_color(line[2].Trim());
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                creature cc = getCurrentCreature();
                if(id == 1){
                    cc.jewel_color_override_1 = true;
                    cc.color_override_1 = c;
                }

                if(id == 2){
                    cc.jewel_color_override_2 = true;
                    cc.color_override_2 = c;
                }

                if(id == 3){
                    cc.jewel_color_override_3 = true;
                    cc.color_override_3 = c;
                }
            }

        }


         //--------------
        if (line[0].Trim() == "creature_tex")
        {

            // The texture goes to the current creature's material and to current_mat. Creatures
            // created later are given current_mat, so they start with this texture.
            Texture2D tt = bn_engine.get_texture_library_texture(line[1].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                set_texture_on_mat(getCurrentCreature().mat, tt);
            }

            set_texture_on_mat(current_mat, tt);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& tex_change" + line[1].Trim());

        }


        if (line[0].Trim() == "bg_color")
        {
            // This is a scene-wide setting through bn_engine and is not stored on the level.
            Color c = bn_engine.get_color_library_color(line[1].Trim());

            bn_engine.set_bg_color(c);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& color change " + line[1].Trim());
        }


        if (line[0].Trim() == "jewel_opacity")
        {
            float op = float.Parse(line[1].Trim());

            // Applied immediately through bn_engine rather than stored per creature or per level.
            bn_engine.set_jewel_opacity(float.Parse(line[1].Trim()));

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel opacity change" + op);
        }


        if (line[0].Trim() == "jewel_count")
        {
            int jc = int.Parse(line[1].Trim());
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {

                getCurrentCreature().jewel_count = jc;
                if (Debug.isDebugBuild && debug_parse_log)
                    Debug.Log("jewel count: " + getCurrentCreature().jewel_count);
            }



            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel_count " + jc);

        }


        if (line[0].Trim() == "type_count")
        {

            // type_count and color_count update both the default and the current creature, like
            // jewel_scale.
            current_jewel_type_count = int.Parse(line[1].Trim());
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().jewel_type_count = current_jewel_type_count;
                Debug.Log("d: " + getCurrentCreature().jewel_type_count);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel_type:count " + current_jewel_type_count);

        }


        if (line[0].Trim() == "color_count")
        {

            current_jewel_color_count = int.Parse(line[1].Trim());
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().jewel_color_count = current_jewel_color_count;
                Debug.Log("d: " + getCurrentCreature().jewel_type_count);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel_count " + current_jewel_color_count);

        }




        if (line[0].Trim() == "hide_mesh")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().hide_mesh = true;
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& hide_mesh");

        }


        //--------------
        //sine animations
        if (line[0].Trim() == "sine_anim")
        {
            // sine_anim, sine_mover and sine_rotate all parse as "<command> <axis> <int> <float>
            // <float>". Only title, set to the command word, tells these tweaks apart here.
            creature_tweak ct = new creature_tweak();

            ct.title = line[0].Trim();

            //parse the rest
            ct.Axis = get_axis(line[1].Trim());
            ct.int_val_1 = int.Parse(line[2].Trim());
            ct.f_val_1 = float.Parse(line[3].Trim());
            ct.f_val_2 = float.Parse(line[4].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().tweak_list.Add(ct);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& sine anim added");

        }

        if (line[0].Trim() == "sine_mover")
        {
            creature_tweak ct = new creature_tweak();

            ct.title = line[0].Trim();

            //parse the rest
            ct.Axis = get_axis(line[1].Trim());
            ct.int_val_1 = int.Parse(line[2].Trim());
            ct.f_val_1 = float.Parse(line[3].Trim());
            ct.f_val_2 = float.Parse(line[4].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().tweak_list.Add(ct);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& sine mover added");

        }

        if (line[0].Trim() == "sine_rotate")
        {
            creature_tweak ct = new creature_tweak();

            ct.title = line[0].Trim();

            //parse the rest
            ct.Axis = get_axis(line[1].Trim());
            ct.int_val_1 = int.Parse(line[2].Trim());
            ct.f_val_1 = float.Parse(line[3].Trim());
            ct.f_val_2 = float.Parse(line[4].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().tweak_list.Add(ct);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& sine rotate added");

        }



        //------
        if (line[0].Trim() == "level_sine_rotate")
        {

            // The form matches sine_anim, but the third token is not read: amount comes from the
            // fourth and speed from the fifth. Each such line adds another component to the level
            // object, so several can stack.
            sine_wave ss = current_level.gameObject.AddComponent<sine_wave>();
            ss.axis = get_axis(line[1].Trim());
            ss.amount = float.Parse(line[3].Trim());
            ss.speed = float.Parse(line[4].Trim());
            ss.type = sine_wave.sine_type.rotation;

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_sine_rotate");

        }


        //---------
        if (line[0].Trim() == "level_sine_mover")
        {
            sine_wave ss = current_level.gameObject.AddComponent<sine_wave>();
            ss.axis = get_axis(line[1].Trim());
            ss.amount = float.Parse(line[3].Trim());
            ss.speed = float.Parse(line[4].Trim());
            ss.type = sine_wave.sine_type.position;

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_sine_mover");

        }



        //--------------
        if (line[0].Trim() == "simple_spin")
        {

            creature_tweak ct = new creature_tweak();

            ct.title = line[0].Trim();
            //parse the rest
            ct.Axis = get_axis(line[1].Trim());
            // The form is "simple_spin <axis> <speed>"; only Axis and f_val_1 are filled.
            ct.f_val_1 = float.Parse(line[2].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().tweak_list.Add(ct);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& simple_spin added");
        }



        //---------
        if (line[0].Trim() == "level_simple_spin")
        {
            // Unlike simple_spin, this adds a component that spins the whole level object,
            // creatures included.
            very_simple_spin vs = current_level.gameObject.AddComponent<very_simple_spin>();
            vs.axis = get_axis(line[1].Trim());
            vs.speed = float.Parse(line[2].Trim());

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_simple_spin added");

        }







        //--------------
        if (line[0].Trim() == "level_r")
        {
            // The other two axes come from the level transform's current angles, not from an
            // earlier rotation_offset, so each level_r line replaces the whole offset. With an
            // unrotated transform, "level_r x 30" then "level_r y 45" leaves (0, 45, 0);
            // level_r_vector sets all three axes at once.
            float angle = float.Parse(line[2].Trim());
            Vector3 orig_v3 = current_level.transform.localEulerAngles;


            if (line[1].Trim() == "x")
                current_level.rotation_offset = new Vector3(angle, orig_v3.y, orig_v3.z);

            if (line[1].Trim() == "y")
                current_level.rotation_offset = new Vector3(orig_v3.x, angle, orig_v3.z);

            if (line[1].Trim() == "z")
                current_level.rotation_offset = new Vector3(orig_v3.x, orig_v3.y, angle);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_r added");

        }

        //--------------
        if (line[0].Trim() == "level_r_vector")
        {

            float x = float.Parse(line[1].Trim());
            float y = float.Parse(line[2].Trim());
            float z = float.Parse(line[3].Trim());


            current_level.rotation_offset = new Vector3(x, y, z);
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_r added");

        }

        //--------------
        if (line[0].Trim() == "level_pos")
        {
            // This follows the same rule as level_r, taking the other axes from localPosition.
            float coordinate = float.Parse(line[2].Trim());
            Vector3 orig_v3 = current_level.transform.localPosition;

            if (line[1].Trim() == "x")
                current_level.position_offset = new Vector3(coordinate, orig_v3.y, orig_v3.z);

            if (line[1].Trim() == "y")
                current_level.position_offset = new Vector3(orig_v3.x, coordinate, orig_v3.z);

            if (line[1].Trim() == "z")
                current_level.position_offset = new Vector3(orig_v3.x, orig_v3.y, coordinate);

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_r added");
        }

        //--------------
        if (line[0].Trim() == "level_pos_vector")
        {

            float x = float.Parse(line[1].Trim());
            float y = float.Parse(line[2].Trim());
            float z = float.Parse(line[3].Trim());


            current_level.position_offset = new Vector3(x, y, z);
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& level_pos added");

        }



        //-------------
        //node_moves about the track
        if (line[0].Trim() == "node_move")
        {
            // The form is "node_move <axis> <int> <float>"; f_val_2 is left unset.
            creature_tweak ct = new creature_tweak();

            ct.title = line[0].Trim();

            //parse the rest
            ct.Axis = get_axis(line[1].Trim());
            ct.int_val_1 = int.Parse(line[2].Trim());
            ct.f_val_1 = float.Parse(line[3].Trim());

            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().tweak_list.Add(ct);
            }

            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& node_move added");

        }




        //--------------
        if (line[0].Trim() == "jewel_container_non_uniform")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().make_jewel_container_scale_non_uniform = true;
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel container non uniform");
        }

        if (line[0].Trim() == "jewel_spin")
        {
            if (current_level.creatures != null && current_level.creatures.Count > 0)
            {
                getCurrentCreature().jewel_spin_speed = float.Parse(line[1].Trim());
            }
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& jewel spin speed");
        }



        //--------------
        if (line[0].Trim() == "rule_match_size")
        {
            // Match rules are stored on the level itself, so they apply whether or not any
            // creature exists.
            current_level.rule_match_size = int.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& rule_match_size" + current_level.rule_match_size);
        }


        if (line[0].Trim() == "rule_matches_count")
        {
            current_level.rule_match_count = int.Parse(line[1].Trim());
            if (Debug.isDebugBuild && debug_parse_log)
                Debug.Log("&& rule_matches_count" + current_level.rule_match_count);

        }



    }// void process_txt_line()


    /// <summary>
    /// The token is compared exactly, so anything other than lowercase x, y or z, such as "X" or an
    /// empty string, falls back to x.
    /// </summary>
    public sine_wave.sine_axis get_axis(string s)
    {
        if (s == "x")
        {
            return sine_wave.sine_axis.x;
        }
        if (s == "y")
        {
            return sine_wave.sine_axis.y;
        }
        if (s == "z")
        {
            return sine_wave.sine_axis.z;
        }
        
        return sine_wave.sine_axis.x;
    }

    /// <summary>
    /// Zero bob and zero offset form the non-animated default that parse_level applies before
    /// reading a level.
    /// </summary>
    public void set_material_default_non_anim()
    {
        set_material_bob(0f, 0f);
    }
    public void set_material_animated()
    {
        set_material_bob(.33f, .6f);
    }

    /// <summary>
    /// Both shader floats are written only when a material has been set; otherwise the bob commands
    /// do nothing.
    /// </summary>
    public void set_material_bob(float bob, float bob_offset){
        if(current_mat != null)
        {
            current_mat.SetFloat("_Bob", bob);
            current_mat.SetFloat("_Bob_Offset", bob_offset);
        }
    }

}
