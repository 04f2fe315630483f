// The frozen scene under the pause menu: waved sideways, darkened, overlaid with the pause texture
// (slot 1) and tinted with the player's colour (0 white, 1 blue, 2 yellow, 3 red, 4 green).
// param PauseTexture texture
// param ColorIndex int
// param Wave float
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
// sampler ps_s1 1 PauseTexture
uniform vec4 ps_uniforms_vec4[2];
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vTexCoord0;

void main()
{
    vec2 uv = vTexCoord0.xy;
    vec4 scene = texture2D(ps_s0, vec2(uv.x + sin(uv.y * 30.0 + ps_uniforms_vec4[1].x) * 0.005, uv.y));
    vec4 pause = texture2D(ps_s1, uv);
    float index = ps_uniforms_vec4[0].x;
    vec3 tint = index == 1.0 ? vec3(0.3, 0.5, 1.0) : index == 2.0 ? vec3(1.0, 0.9, 0.3)
        : index == 3.0 ? vec3(1.0, 0.3, 0.3) : index == 4.0 ? vec3(0.3, 1.0, 0.4) : vec3(1.0);
    gl_FragColor = vec4(scene.rgb * pause.rgb * tint * 0.5, 1.0);
}
