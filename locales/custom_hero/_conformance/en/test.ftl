# Conformance resource, source language.
-brand = Custom Hero
greeting = Hello, { $name }!
gold = { NUMBER($amount) } gold
items =
    { $count ->
        [1] exactly one item
       *[other] { $count } items
    }
about = About { -brand }
quote = Say { "\"hi\" \u00E9" }
only-en = Only in English
copied = Copied { $arg1 } of { $arg2 } files
