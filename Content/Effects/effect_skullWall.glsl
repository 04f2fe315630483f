// The scene with the boss's skull wall (slot 1, scrolled) over all but the safe rectangle from
// start to end (0..1 of the screen), as opaque as its transparency says; red while it damages,
// white while it flashes.
// param SkullTexture texture
// param Start vec2
// param End vec2
// param Scroll vec2
// param Transparency float
// param Damaging bool
// param Flashing bool
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
// sampler ps_s1 1 SkullTexture
uniform vec4 ps_uniforms_vec4[6];
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vTexCoord0;

void main()
{
    vec2 uv = vTexCoord0.xy;
    vec4 scene = texture2D(ps_s0, uv);
    if (all(greaterThanEqual(uv, ps_uniforms_vec4[0].xy)) && all(lessThanEqual(uv, ps_uniforms_vec4[1].xy)))
    {
        gl_FragColor = vec4(scene.rgb, 1.0);
        return;
    }
    vec3 skull = texture2D(ps_s1, fract(uv + ps_uniforms_vec4[2].xy)).rgb;
    if (ps_uniforms_vec4[4].x != 0.0)
        skull *= vec3(1.0, 0.3, 0.3);
    if (ps_uniforms_vec4[5].x != 0.0)
        skull = vec3(1.0);
    gl_FragColor = vec4(mix(scene.rgb, skull, clamp(ps_uniforms_vec4[3].x, 0.0, 1.0)), 1.0);
}
