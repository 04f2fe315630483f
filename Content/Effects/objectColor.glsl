// An enemy, boss or shot of one colour, and the title menu: the colour offset is added to the
// sprite's colour.
// effects effect_objectColorBlue effect_objectColorYellow effect_objectColorRed effect_objectColorGreen
// effects effect_objectColorWhite effect_rainbowTextColor
// param ColorOffset vec3
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec4 color = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
    gl_FragColor = vec4(color.rgb + ps_uniforms_vec4[0].xyz * color.a, color.a);
}
