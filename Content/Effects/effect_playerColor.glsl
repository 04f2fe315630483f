// The player: drawn white while it flashes (invulnerable), else with its colour offset added.
// param DrawWhite bool
// param ColorOffset vec3
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
uniform vec4 ps_uniforms_vec4[2];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec4 color = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
    if (ps_uniforms_vec4[0].x != 0.0)
        gl_FragColor = vec4(color.a);
    else
        gl_FragColor = vec4(color.rgb + ps_uniforms_vec4[1].xyz * color.a, color.a);
}
