/// <summary>
/// Drives one skill-learning presentation. start() sends the camera to pos over 2.0. update() is
/// called repeatedly and waits for the camera to stop interpolating. At that point it starts a
/// scale animation on the movie controller once and queues the "UI_SM_LearnSkill" play event. The
/// caller keeps calling update() and render() until update() returns true, meaning the animation
/// was started and the movie controller is not paused.
/// </summary>
class SkillEvent
{
    SkillTreeCamera camera = null;
    MovieController movieController = null;

    bool bStarted = false;
    bool bCameraMovementEnded = false;

    UnityEngine.Vector2 pos;
    float scale;
    string textureName;

    public SkillEvent(UnityEngine.Vector2 _pos, float _scale, string _textureName, SkillTreeCamera _camera, MovieController _movieController)
    {
        camera = _camera;
        movieController = _movieController;
        movieController.clear();
        
        pos = new UnityEngine.Vector2(_pos.x, _pos.y);
        scale = _scale;
        textureName = _textureName;

        bStarted = false;
        bCameraMovementEnded = false;
    }

    public bool update()
    {
        // bCameraMovementEnded makes this block run only once; later calls only advance the movie.
        if (!bCameraMovementEnded && !camera.getInterpState())
        {
            bCameraMovementEnded = true;

            movieController.clear();

            System.Collections.Generic.List<float> scales = new System.Collections.Generic.List<float>();
            System.Collections.Generic.List<float> timings = new System.Collections.Generic.List<float>();

            // Two keyframes double the scale: with scale 0.5 the animation runs from 0.5 at time
            // 0.0 to 1.0 at time 1.5.
            scales.Add(scale);
            timings.Add(0.0f);

            scales.Add(scale * 2.0f);
            timings.Add(1.5f);

            movieController.addScaleAnimation(-pos / Global.INTERFACE_SCALE_RATIO, scales, timings, textureName, 1.0f, -1.0f, 0.0f, true);

            AudioController.instance.QueueEvent(new Echo17.EndGame.AudioEvent("UI_SM_LearnSkill", Echo17.EndGame.AUDIOEVENTACTION.Play));
        }

        movieController.update();

        return completed();
    }

    public void render()
    {
        movieController.render();
    }

    public void start()
    {
        camera.moveTo(pos, 2f);
        bStarted = true;
    }

    public bool started()
    {
        return bStarted;
    }

    bool completed()
    {
        return bCameraMovementEnded && !movieController.Paused();
    }
}
