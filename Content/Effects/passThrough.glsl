// Passes the sprite through as SpriteBatch draws it.
// effects effect_return effect_ringColor effect_textColor
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
}
