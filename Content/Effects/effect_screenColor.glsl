// The scene drawn to the screen: where it shows the gray it was cleared with, the rainbow road
// (texture slot 1) shows instead, scrolled and scaled.
// param RainbowTexture texture
// param RainbowPosition vec2
// param RainbowScale vec2
// param SpriteTexture texture
// sampler ps_s0 0 SpriteTexture
// sampler ps_s1 1 RainbowTexture
uniform vec4 ps_uniforms_vec4[2];
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vTexCoord0;

void main()
{
    vec4 scene = texture2D(ps_s0, vTexCoord0.xy);
    vec4 rainbow = texture2D(ps_s1, fract(vTexCoord0.xy * ps_uniforms_vec4[1].xy + ps_uniforms_vec4[0].xy));
    if (all(lessThan(abs(scene.rgb - vec3(128.0 / 255.0)), vec3(0.01))))
        gl_FragColor = vec4(rainbow.rgb, 1.0);
    else
        gl_FragColor = vec4(scene.rgb, 1.0);
}
